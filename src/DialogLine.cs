/*
 * One spoken line of a dialogue script as DialogParser reads it: its label, speaker, expression tag,
 * text and position in the script.
 */
using UnityEngine;

public class DialogLine {
	public string Id;
	public string Who;
	public string Expression;
	public string Txt;
	public int LineNum;
}
