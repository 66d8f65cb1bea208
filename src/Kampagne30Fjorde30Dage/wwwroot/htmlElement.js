window.htmlElement = {
    addClass: (id, className) => document.getElementById(id)?.classList.add(className)
};
