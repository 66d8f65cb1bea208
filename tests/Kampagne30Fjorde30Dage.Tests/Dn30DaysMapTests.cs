/*
 * Drives the map component through bUnit with a fake HTTP handler whose answer waits on a
 * TaskCompletionSource, so a test can render before the fjord JSON arrives and then release it.
 * Loose JS interop records the htmlElement.addClass and wmbsc.call invocations for the tests to
 * inspect. The singleton CityStore exposes image URLs after the component has changed them, and a
 * fake logger captures its log lines. RenderLoaded releases the JSON first, then waits until all
 * five fjord buttons are on the page.
 */
using System.Net;
using Bunit;
using Kampagne30Fjorde30Dage.Components;
using Kampagne30Fjorde30Dage.Services;
using Kampagne30Fjorde30Dage.Stores;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Testing;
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

    /// <summary>
    /// Every request through the registered HttpClient stays pending until this completes; xUnit
    /// builds a new test class instance, and so a new source, for each test.
    /// </summary>
    readonly TaskCompletionSource<string> response = new();
    readonly FakeLogger<Dn30DaysMap> logger = new();

    public Dn30DaysMapTests()
    {
        // Loose mode returns default results for unplanned JS calls instead of throwing, yet still
        // records them in JSInterop.Invocations.
        JSInterop.Mode = JSRuntimeMode.Loose;
        // A base address lets relative request URIs resolve; the handler ignores the URI anyway.
        Services.AddSingleton(new HttpClient(new JsonHandler(response.Task)) { BaseAddress = new Uri("http://localhost/") });
        Services.AddSingleton<CityStore>();
        Services.AddScoped<HtmlElementService>();
        // Registered under ILogger<Dn30DaysMap> so the tests can read LatestRecord.
        Services.AddSingleton<ILogger<Dn30DaysMap>>(logger);
    }

    IRenderedComponent<Dn30DaysMap> RenderLoaded(Action<ComponentParameterCollectionBuilder<Dn30DaysMap>> parameters = null)
    {
        // TrySetResult does not throw if the result is already set; completing it before rendering
        // makes the data available at once.
        response.TrySetResult(Cities);
        var cut = Render(parameters ?? (_ => { }));
        // Five buttons means one per fjord in Cities, so loading has finished.
        cut.WaitForAssertion(() => Assert.Equal(5, cut.FindAll(".map button").Count));
        return cut;
    }

    [Fact]
    public void ShowsTheSpinnerUntilTheCitiesArriveThenOneButtonPerFjord()
    {
        var cut = Render<Dn30DaysMap>();
        // The spinner shows while the response task is still pending.
        Assert.Single(cut.FindAll(".lds-roller"));

        response.SetResult(Cities);

        cut.WaitForAssertion(() => Assert.Equal(["a", "b", "c", "d", "e"], cut.FindAll(".map button").Select(b => b.Id)));
        Assert.Empty(cut.FindAll(".lds-roller"));
    }

    [Fact]
    public async Task ResizesJpegAndPngUrlsOnceHoweverOftenItRenders()
    {
        var cut = RenderLoaded();
        await cut.Find("#a").ClickAsync(new());

        // Only .JPG, .jpeg and .Png get this suffix, whatever their case, and .gif is left alone;
        // the click forces another render, so a doubled suffix would fail here.
        const string resize = "?width=420&height=420&quality=70&rxy=0,0,0,0";
        Assert.Equal(["x/1.JPG" + resize, "x/2.jpeg" + resize, "x/3.Png" + resize, "x/4.gif"],
            Services.GetRequiredService<CityStore>().Cities[0].Images.Select(i => i.Url));
    }

    [Fact]
    public void MarksPastFjordsDoneInDateOrder()
    {
        RenderLoaded();

        string[] done = [];
        // Marking happens asynchronously, so this polls every 50 ms, for at most 5000 ms, until
        // four addClass calls appear.
        for (var waited = 0; done.Length < 4 && waited < 5000; waited += 50)
        {
            Thread.Sleep(50);
            done = JSInterop.Invocations["htmlElement.addClass"].Select(i => (string)i.Arguments[0]).ToArray();
        }

        // The legacy fjords d and e come first, then a (5 May) before b (7–8 May); c, dated 2999,
        // lies in the future and is never marked.
        Assert.Equal(["d", "e", "a", "b"], done.Take(4));
        Assert.DoesNotContain("c", done);
        Assert.All(JSInterop.Invocations["htmlElement.addClass"], i => Assert.Equal("done", i.Arguments[1]));
    }

    [Fact]
    public async Task OpensTheClickedFjordWithItsSlidesDatesAndIcons()
    {
        var cut = RenderLoaded();

        await cut.Find("#a").ClickAsync(new());
        Assert.Equal("A Fjord", cut.Find(".dialog h2").TextContent);
        // Four slides, one per image, including the gif.
        Assert.Equal(4, cut.FindAll(".dialog > div > div > img").Count);
        // One date gives "5. maj"; the two consecutive dates for b give "7-8. maj"; c's future
        // dates give an empty string.
        Assert.Equal("Stafetbesøg: 5. maj", cut.Find(".date").TextContent);
        Assert.Equal("web-component-assets/tilstand-god.svg", cut.Find(".tilstand img").GetAttribute("src"));
        Assert.Contains("God<br>økologisk<br>tilstand", cut.Find(".tilstand").InnerHtml);
        Assert.Equal("web-component-assets/iltsvind-lavt.svg", cut.Find(".iltsvind img").GetAttribute("src"));
        Assert.Contains("Lavt<br>iltindhold", cut.Find(".iltsvind").InnerHtml);

        await cut.Find("#b").ClickAsync(new());
        Assert.Equal("B Fjord", cut.Find(".dialog h2").TextContent);
        // Switching to another fjord moves the carousel with slickGoTo.
        Assert.Contains(JSInterop.Invocations["wmbsc.call"], i => "slickGoTo".Equals(i.Arguments[1]));
        Assert.Equal("Stafetbesøg: 7-8. maj", cut.Find(".date").TextContent);
        // The text "ukendt" is shown as missing data.
        Assert.Contains("Mangler<br>data", cut.Find(".tilstand").InnerHtml);

        await cut.Find("#c").ClickAsync(new());
        Assert.Equal("", cut.Find(".date").TextContent);
    }

    [Fact]
    public async Task ShowsLegacyFjordsThroughTheLegacyHelpers()
    {
        var cut = RenderLoaded();

        await cut.Find("#d").ClickAsync(new());
        // Start 14-10-2024 and end 16-10-2024 give "14-16.okt." and 2 days, the end minus the
        // start; for e, 20 to 21 gives one day, in the singular "dag".
        Assert.Equal("14-16.okt. (2 dage)", cut.Find(".date").TextContent);
        Assert.Equal("Mindre god", cut.Find(".tilstand").TextContent.Trim());
        // tilstandNumber 2 gives "Mindre god" and icon 2, and iltsvindNumber 3 gives "Stor" and
        // icon 3.
        Assert.EndsWith("Tilstand_icon_2-copy.svg", cut.Find(".tilstand img").GetAttribute("src"));
        Assert.Equal("Stor", cut.Find(".iltsvind").TextContent.Trim());
        Assert.EndsWith("Iltsvind_icon_3-copy.svg", cut.Find(".iltsvind img").GetAttribute("src"));

        await cut.Find("#e").ClickAsync(new());
        Assert.Equal("20.okt. (1 dag)", cut.Find(".date").TextContent);
        // With hideIcons set, both texts and both icon sources are empty.
        Assert.Equal("", cut.Find(".tilstand").TextContent.Trim() + cut.Find(".iltsvind").TextContent.Trim());
        Assert.All(cut.FindAll(".tilstand img, .iltsvind img"), img => Assert.Equal("", img.GetAttribute("src")));
    }

    [Fact]
    public async Task ClosingHidesTheDialogAndTheParentHearsBothChanges()
    {
        var heard = new List<bool>();
        // The callback hears true when the dialog opens and false when it closes.
        var cut = RenderLoaded(ps => ps.Add(p => p.ShowDialogChanged, heard.Add));

        await cut.Find("#a").ClickAsync(new());
        await cut.Find(".close").ClickAsync(new());

        Assert.Empty(cut.FindAll(".dialog"));
        Assert.Equal([true, false], heard);
    }

    [Fact]
    public void LogsTheFjordWhoseSlugMatchesTheId()
    {
        var cut = RenderLoaded(ps => ps.Add(p => p.Id, "b").AddCascadingValue("IsMediumUp", true));
        // The message joins the title and two flags with " - "; the last flag follows the
        // IsMediumUp cascading value.
        Assert.Equal("B Fjord - False - True", logger.LatestRecord.Message);

        cut.Render(ps => ps.Add(p => p.Id, "nothing"));
        // An id that matches no slug logs an empty title, and so does a null id after a match.
        Assert.StartsWith(" - ", logger.LatestRecord.Message);

        cut.Render(ps => ps.Add(p => p.Id, "b"));
        cut.Render(ps => ps.Add(p => p.Id, null));
        Assert.StartsWith(" - ", logger.LatestRecord.Message);
    }

    /// <summary>
    /// Answers every request with 200 and the awaited JSON, whatever the request asks for.
    /// </summary>
    class JsonHandler(Task<string> json) : HttpMessageHandler
    {
        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken) =>
            new(HttpStatusCode.OK) { Content = new StringContent(await json) };
    }
}
