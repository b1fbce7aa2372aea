/*
 * Concrete Part subclass with no added behaviour, created as a component by AppModel.newPart.
 */
using UnityEngine;

public class AppPart : Part {
	public AppPart() {
    }
}
