// Copies the first culture's fields of a directory into the same fields of the other cultures.
// cultures: the comma separated culture list, first culture first.
function CloneDown(directory, cultures) {
	var c = cultures.split(','), f = document.forms[0], i, j, e, t, k;
	for (i = 0; i < f.elements.length; i++) {
		e = f.elements[i];
		if (e.name.indexOf(directory) < 0) continue;
		for (k = 0; k < 2; k++) {
			var first = k ? c[0].replace('-', '_') : c[0];
			if (e.name.slice(-first.length) != first) continue;
			for (j = 1; j < c.length; j++) {
				t = f.elements[e.name.slice(0, -first.length) + (k ? c[j].replace('-', '_') : c[j])];
				if (!t) continue;
				if (e.type == 'checkbox') t.checked = e.checked; else t.value = e.value;
			}
		}
	}
}
function MainDirectoryCloneDown(cultures) { CloneDown('MainDirectory', cultures); }
function SubDirectoryCloneDown(cultures) { CloneDown('SubDirectory', cultures); }
