/*
 * Supplies the app-specific subclasses to Model's factory methods by adding an AppPart, AppRunner
 * or AppPartNode component to the given GameObject.
 */
using UnityEngine;

public class AppModel : Model {
    public AppModel() {}

    public override Part newPart( GameObject g ) {
        return g.AddComponent<AppPart>();
    }

    public override Runner newRunner( GameObject g ) {
        return g.AddComponent<AppRunner>();
    }

    public override PartNode newPartNode( GameObject g ) {
        return g.AddComponent<AppPartNode>();
    }
}
