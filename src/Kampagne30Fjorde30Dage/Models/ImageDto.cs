/*
 * Holds one image link for a fjord's slides.
 */
namespace Kampagne30Fjorde30Dage.Models;

public class ImageDto
{
    public string Url { get; set; }
}
