using UnityEngine;

public class AppModel : Model {
    public AppModel() {}

    public override Part newPart( GameObject g ) {
        Part part = g.AddComponent<AppPart>();
        return part;
    }

    public override Runner newRunner( GameObject g ) {
        Runner runner = g.AddComponent<AppRunner>();
        return runner;
    }

    public override PartNode newPartNode( GameObject g ) {
        AppPartNode node = g.AddComponent<AppPartNode>();
        return node;
    }
}
