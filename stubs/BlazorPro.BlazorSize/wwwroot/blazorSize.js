// Stand-in for the BlazorPro.BlazorSize package's script: window.matchMedia's answer now and on each change.
window.blazorSize = {
    listen: (component, media) => {
        const query = window.matchMedia(media);
        query.addEventListener('change', e => component.invokeMethodAsync('OnMediaChanged', e.matches));
        return query.matches;
    }
};
