// Stand-in for the WMBlazorSlickCarousel package's settings: slick-carousel's options of the same
// names. An option left null is not handed to slick.
namespace WMBlazorSlickCarousel.WMBSC;

public class WMBSCSettings
{
    public bool? arrows { get; set; }
    public bool? dots { get; set; }
    public int? slidesToShow { get; set; }
}

public class WMBSCInitialSettings : WMBSCSettings
{
    public bool? autoplay { get; set; }
    public int? slidesToScroll { get; set; }
    public bool? infinite { get; set; }
    public string lazyLoad { get; set; }
    public List<WMBSCResponsiveSettings> responsive { get; set; }
}

public class WMBSCResponsiveSettings
{
    public int? breakpoint { get; set; }
    public WMBSCSettings settings { get; set; }
}
