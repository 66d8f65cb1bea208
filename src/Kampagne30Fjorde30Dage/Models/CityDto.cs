/*
 * Carries one fjord's display data: visit dates either as a list or as start and end strings,
 * condition and oxygen as text or as numbers, a flag to hide icons, and image links.
 */
using DNWebComponents.Enums;

namespace Kampagne30Fjorde30Dage.Models;

public class CityDto
{
    public string Id { get; set; }
    public string Title { get; set; }
    public string SlugTitle { get; set; }
    public SourceOrigin SourceOrigin { get; set; }
    public List<DateTime> Date { get; set; } = new();
    public string StartDate { get; set; }
    public string EndDate { get; set; }
    public string Tilstand { get; set; }
    public string Iltsvind { get; set; }
    public int TilstandNumber { get; set; }
    public int IltsvindNumber { get; set; }
    public bool HideIcons { get; set; }
    public List<ImageDto> Images { get; set; } = new();
}
