/*
 * Keeps a static list of interactive objects so a selection change can deselect every registered
 * object, or every one but the given one.
 */
using System.Collections;

public class InteractiveObjectManager {
	private static ArrayList _objs = new ArrayList();
	
	public static void Add(InteractiveObject io) {
		_objs.Add(io);
	}
	
	public static void Clear() {
		_objs.Clear();
	}
	
	/* Only unselect acts if the object is selected */
	public static void UnSelectAllExcept(InteractiveObject thisIO) {
		InteractiveObject io;
		for (int i = 0; i < _objs.Count; i++) {
			io = _objs[i] as InteractiveObject;
			// Compared by reference, so only the exact instance passed in is skipped.
			if (io != thisIO) {
				io.Select(false);
			}
		}
	} 
	
	public static void UnSelectAll() {
		InteractiveObject io;
		for (int i = 0; i < _objs.Count; i++) {
			io = _objs[i] as InteractiveObject;
			io.Select(false);
		}
	}

	
}
