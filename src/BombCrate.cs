/*
 * Logs the crate, then runs the shared Item pickup behaviour.
 */
using UnityEngine;

public class BombCrate: Item {
    
    public override void Pickup() {
        Debug.Log("Do " + this.ToString());
        base.Pickup();
    }
}
