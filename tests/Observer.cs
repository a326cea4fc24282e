/*
 * Counts each IObservePlayer report in a public field, for tests to read after driving the player.
 */
using TORBEZA.GameJame.Entity.Interface;
using TORBEZA.GameJame.Entity.Powerup;

/// <summary>Counts what the player reports.</summary>
public class Observer : IObservePlayer
{
    public int Deaths;
    public int Kills;
    public int Pickups;

    public void PlayerDied() { Deaths++; }
    public void PlayerKilledBadGuy() { Kills++; }
    public void PlayerCollectedPowerup(AbstractPowerup powerup) { Pickups++; }
}
