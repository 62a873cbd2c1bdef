// Colour picker of the colour previews: PickColor (on mouse over a preview) makes the preview open a palette on
// click; the colour clicked in it goes into the preview and into part pIndex of the comma separated field pText.
function PickColor(pPreview, pText, pIndex, pColor)
{
	var oPreview = document.getElementById(pPreview);
	if (oPreview.onclick) return;
	oPreview.style.cursor = "pointer";
	oPreview.onclick = function ()
	{
		var oPalette = document.getElementById("divColorPicker") || document.body.appendChild(document.createElement("div")), h = "0369CF", r, g, b, lColor;
		oPalette.id = "divColorPicker";
		oPalette.className = "ColorPicker";
		oPalette.innerHTML = "";
		for (r = 0; r < 6; r++) for (g = 0; g < 6; g++) for (b = 0; b < 6; b++)
		{
			lColor = "#" + h.charAt(r) + h.charAt(r) + h.charAt(g) + h.charAt(g) + h.charAt(b) + h.charAt(b);
			var oSwatch = oPalette.appendChild(document.createElement("span"));
			oSwatch.className = "ColorPickerSwatch";
			oSwatch.title = lColor;
			oSwatch.style.backgroundColor = lColor;
			oSwatch.onclick = function ()
			{
				var oText = document.getElementById(pText), aColors = oText.value.split(",");
				aColors[pIndex] = this.title;
				oText.value = aColors.join(",");
				oPreview.style.backgroundColor = this.title;
				oPalette.style.display = "none";
			};
		}
		var oRect = oPreview.getBoundingClientRect();
		oPalette.style.left = (oRect.left + window.pageXOffset) + "px";
		oPalette.style.top = (oRect.bottom + window.pageYOffset) + "px";
		oPalette.style.display = "block";
	};
}
