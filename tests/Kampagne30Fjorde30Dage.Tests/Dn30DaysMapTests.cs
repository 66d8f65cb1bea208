using System.Net;
using Bunit;
using Kampagne30Fjorde30Dage.Components;
using Kampagne30Fjorde30Dage.Services;
using Kampagne30Fjorde30Dage.Stores;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace Kampagne30Fjorde30Dage.Tests;

public class Dn30DaysMapTests : BunitContext
{
    // Legacy fjords have no visit dates, so they count as done and sort first.
    const string Cities = """
        [
          { "id": "a", "slugTitle": "a", "title": "A Fjord", "sourceOrigin": 1, "date": ["2024-05-05"], "tilstand": "god", "iltsvind": "lavt",
            "images": [{ "url": "x/1.JPG" }, { "url": "x/2.jpeg" }, { "url": "x/3.Png" }, { "url": "x/4.gif" }] },
          { "id": "b", "slugTitle": "b", "title": "B Fjord", "sourceOrigin": 1, "date": ["2024-05-07", "2024-05-08"], "tilstand": "ukendt" },
          { "id": "c", "slugTitle": "c", "title": "C Fjord", "sourceOrigin": 1, "date": ["2999-01-01", "2999-01-02", "2999-01-03"] },
          { "id": "d", "slugTitle": "d", "title": "D Fjord", "sourceOrigin": 0, "startDate": "14-10-2024", "endDate": "16-10-2024", "tilstandNumber": 2, "iltsvindNumber": 3 },
          { "id": "e", "slugTitle": "e", "title": "E Fjord", "sourceOrigin": 0, "startDate": "20-10-2024", "endDate": "21-10-2024", "hideIcons": true }
        ]
        """;

    readonly TaskCompletionSource<string> response = new();

    public Dn30DaysMapTests()
    {
        JSInterop.Mode = JSRuntimeMode.Loose;
        Services.AddSingleton(new HttpClient(new JsonHandler(response.Task)) { BaseAddress = new Uri("http://localhost/") });
        Services.AddSingleton<CityStore>();
        Services.AddScoped<HtmlElementService>();
    }

    [Fact]
    public void ShowsTheSpinnerUntilTheCitiesArriveThenOneButtonPerFjord()
    {
        var cut = Render<Dn30DaysMap>();
        Assert.Single(cut.FindAll(".lds-roller"));

        response.SetResult(Cities);

        cut.WaitForAssertion(() => Assert.Equal(["a", "b", "c", "d", "e"], cut.FindAll(".map button").Select(b => b.Id)));
        Assert.Empty(cut.FindAll(".lds-roller"));
    }

    class JsonHandler(Task<string> json) : HttpMessageHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            new(HttpStatusCode.OK) { Content = new StringContent(await json) };
    }
}
