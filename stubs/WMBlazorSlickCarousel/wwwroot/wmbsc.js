// Stand-in for the WMBlazorSlickCarousel package's script: hands the work to slick-carousel.
window.wmbsc = {
    init: (element, settings) => $(element).slick(JSON.parse(settings)),
    call: (element, method, ...args) => {
        if (element && $(element).hasClass('slick-initialized')) {
            $(element).slick(method, ...args);
        }
    }
};
