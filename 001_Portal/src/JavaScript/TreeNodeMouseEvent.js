// Drop-down edit panels of the menus and the content tree: shown under their icon on mouse over,
// kept while the mouse is on them, hidden a moment after it leaves.
var free_menu_timers = {};
function show_free_menu(icon, panel, cell, type) {
	var i = document.getElementById(icon), p = document.getElementById(panel);
	if (!p) return;
	keep_free_menu(panel);
	if (i) { var r = i.getBoundingClientRect(); p.style.position = 'absolute'; p.style.left = (r.left + window.pageXOffset) + 'px'; p.style.top = (r.bottom + window.pageYOffset) + 'px'; }
	p.style.display = 'block';
	p.style.zIndex = 1000;
}
function keep_free_menu(panel) {
	if (free_menu_timers[panel]) { clearTimeout(free_menu_timers[panel]); free_menu_timers[panel] = null; }
}
function hide_free_menu(panel) {
	free_menu_timers[panel] = setTimeout(function () { var p = document.getElementById(panel); if (p) p.style.display = 'none'; }, 300);
}
