/*
 * Holds one shared da-DK culture for Danish date and text formatting.
 */
using System.Globalization;

namespace Kampagne30Fjorde30Dage;

public static class DanishCultureInfo
{
    public static CultureInfo CultureInfo { get; } = new CultureInfo("da-DK");
}
