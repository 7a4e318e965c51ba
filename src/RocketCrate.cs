using UnityEngine;

public class RocketCrate : Item {

    public enum CrateType { TOP, MIDDLE, BOTTOM } // Which part of the rocket the Item represents visually
    public CrateType crateType = CrateType.TOP;
    [SerializeField] private GameObject[] enableObjectsOnDestroy;
    [SerializeField] private GameObject[] disableObjectsOnDestroy;
    [SerializeField] private GameObject[] destroyObjectsOnDestroy;
    private bool isReleased = false;
    private bool isPickedUp = false; // OnCollisionStay and the collector may call Pickup again while touching

    /// <summary>
    /// Changes the listed objects before base.Pickup, which invokes isClaimed and schedules the
    /// despawn. Only the first call does anything.
    /// </summary>
    public override void Pickup() { // Explode + show rocket parts + Hide old material on collision with player
        if (isPickedUp) return;
        isPickedUp = true;
        foreach (var obj in enableObjectsOnDestroy) {
            obj.SetActive(true);
        }

        foreach (var obj in disableObjectsOnDestroy) {
            obj.SetActive(false);
        }

        foreach (var obj in destroyObjectsOnDestroy) {
            Destroy(obj);
        }

        base.Pickup();
    }

    /// <summary>
    /// Ground contact counts only after Release has been called. Collector contact always triggers
    /// Pickup.
    /// </summary>
    void OnCollisionStay(Collision collision) { // Explode on collision with Ground or with Collector
        if (collision.collider.CompareTag("Ground") && isReleased) {
            Pickup();
        }
        
        if (collision.collider.CompareTag("Collector")) {
            Pickup();
        }
        
    }

    internal void Release() {
        isReleased = true;
    }
}
