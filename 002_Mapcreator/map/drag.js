// Lets the picture of class "drag" be moved with the mouse; a press on one of its
// map areas moves the picture too.
var dragged = null, startX, startY, startLeft, startTop;
document.onmousedown = function (e) {
    var target = e.target.tagName == "AREA" ? document.querySelector("img[usemap='#" + e.target.parentNode.name + "']") : e.target;
    if (!target || target.className != "drag") return true;
    dragged = target;
    startX = e.clientX; startY = e.clientY;
    startLeft = parseInt(dragged.style.left) || 0; startTop = parseInt(dragged.style.top) || 0;
    return false;
};
document.onmousemove = function (e) {
    if (dragged == null) return;
    dragged.style.left = startLeft + e.clientX - startX + "px";
    dragged.style.top = startTop + e.clientY - startY + "px";
};
document.onmouseup = function () { dragged = null; };
