/*
 * Starts the WebAssembly app at #app, with an HttpClient aimed at the host's base address, one
 * CityStore shared for the app's lifetime, and the JS element helper.
 */
using Kampagne30Fjorde30Dage;
using Kampagne30Fjorde30Dage.Services;
using Kampagne30Fjorde30Dage.Stores;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");

builder.Services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(builder.HostEnvironment.BaseAddress) });
builder.Services.AddSingleton<CityStore>();
builder.Services.AddScoped<HtmlElementService>();

await builder.Build().RunAsync();
