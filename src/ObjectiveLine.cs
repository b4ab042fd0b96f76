/*
 * One objective entry of a dialogue script as DialogParser reads it: the objective's name, the
 * labels the dialogue resumes at when it is met (GotoLine) or fails (Except), and its position in
 * the script. The labels stay null when the script gives none.
 */
using UnityEngine;

public class ObjectiveLine {
	public string Id;
	public string GotoLine;
	public string Except;
	public int LineNum;
}
