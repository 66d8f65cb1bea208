using Microsoft.JSInterop;

namespace Kampagne30Fjorde30Dage.Services;

public class HtmlElementService(IJSRuntime js)
{
    /// <summary>
    /// Adds the class to the page's element with that id (wwwroot/htmlElement.js); no such element, no change.
    /// </summary>
    public ValueTask AddClassToElement(string id, string className) => js.InvokeVoidAsync("htmlElement.addClass", id, className);
}
