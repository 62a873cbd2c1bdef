// The page frame's edit tools for editors.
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

// Upload panel pId (with its max/min toggle pToggle) of a page area: shown while the mouse is on the area.
function ShowUpload(pId, pToggle, pContainer, pPosition)
{
	document.getElementById(pId).style.display = "block";
	document.getElementById(pToggle).style.display = "block";
}

function HideUpload(pId, pToggle)
{
	document.getElementById(pId).style.display = "none";
	document.getElementById(pToggle).style.display = "none";
}

// The two-button upload panel pId folds to its small size and back.
function ToggleMaxTwoMin(pToggle, pId)
{
	var e = document.getElementById(pId), lMax = e.className.indexOf("UploadMin") < 0;
	e.className = "Upload " + (lMax ? "UploadMin" : "UploadMaxTwo");
	pToggle.className = "ToggleMaxMin " + (lMax ? "ToggleMaxMinMin" : "ToggleMaxMinMax");
}

// An upload button's hover image, and the mask pMask over the area that it uploads to.
function UploadButtonHover(pButton, pMask, pImage)
{
	pButton.src = document.getElementById(pImage).src;
	document.getElementById(pMask).style.display = pImage.indexOf("Hover") < 0 ? "none" : "block";
}

function ShowMaskTexture(pButton, pMask, pContainer) { UploadButtonHover(pButton, pMask, "imgUploadTextureHover"); }
function HideMaskTexture(pButton, pMask) { UploadButtonHover(pButton, pMask, "imgUploadTexture"); }
function ShowMaskElement(pButton, pMask, pContainer) { UploadButtonHover(pButton, pMask, "imgUploadElementHover"); }
function HideMaskElement(pButton, pMask) { UploadButtonHover(pButton, pMask, "imgUploadElement"); }
