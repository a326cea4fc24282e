/*
 * Runs a gate that appears when switched on and disappears when switched off, then asks the linked
 * VisionCaster to rebuild its mesh so sight lines account for the gate.
 */
namespace TORBEZA.GameJame.Entity
{
    using TORBEZA.GameJame.Entity.Character.Switch;
    using UnityEngine;

    [RequireComponent(typeof(BoxCollider2D))]
    public class Gate : MonoBehaviour, IRespondToSwitch
    {
        public VisionCaster visioncasterToUpdate;

        public void ToggleOn()
        {
            this.gameObject.SetActive(true);
            if (visioncasterToUpdate != null)
            {
                visioncasterToUpdate.RebuildVisionMesh();
            }
        }

        public void ToggleOff()
        {
            // The switch reaches the gate through a component reference, so ToggleOn still works
            // later on the deactivated object.
            this.gameObject.SetActive(false);
            if (visioncasterToUpdate != null)
            {
                visioncasterToUpdate.RebuildVisionMesh();
            }
        }
    }
}
