// Checks the add/modify content form (the form whose onsubmit calls it) before it is posted: names and titles
// must not be empty.
function KnowledgeInputValidate() {
	var f = document.querySelector("form[onsubmit*='KnowledgeInputValidate']"), i, e;
	for (i = 0; i < f.elements.length; i++) {
		e = f.elements[i];
		if (e.type == 'text' && /^text(MainDirectory|SubDirectory|PageDirectory)Name$|^text(MainDirectory|SubDirectory|PageDirectory|Knowledge)Title/.test(e.name) && e.value.replace(/\s/g, '') == '') {
			alert('Please fill in this field.');
			if (!e.onblur) e.focus();
			return false;
		}
	}
	return true;
}
