// The clicked icon hides, its counterpart shows, and the target element shows or hides.
function ToggleLessMore(pSelf, pOther, pTarget, pDisplay)
{
	pSelf.style.display = "none";
	pOther.style.display = "inline";
	pTarget.style.display = pTarget.style.display == "none" ? pDisplay : "none";
}
