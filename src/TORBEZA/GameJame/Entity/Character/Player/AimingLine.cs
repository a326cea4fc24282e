namespace TORBEZA.GameJame.Entity.Character.Player
{
    using UnityEngine;

    /// <summary>
    /// One of the shooter's two aiming lines; PlayerShurikenShooter places, turns and stretches it.
    /// </summary>
    public class AimingLine : MonoBehaviour
    {
    }
}
