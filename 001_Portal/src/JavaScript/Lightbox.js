// The lightbox that PageClose writes: overlay, box, and in the box a message or an iframe.
function LightboxOn(pIFrame)
{
	document.getElementById("lightboxOverlay").style.display = "block";
	document.getElementById("lightbox").style.display = "block";
	document.getElementById("lightboxMessage").style.display = pIFrame ? "none" : "block";
	document.getElementById("lightboxiFrame").style.display = pIFrame ? "block" : "none";
	return true;
}

function LightboxOff()
{
	document.getElementById("lightboxOverlay").style.display = "none";
	document.getElementById("lightbox").style.display = "none";
}
