/// <summary>
/// Single-method contract for anything that can be put back through Respawn.
/// </summary>
public interface IRespawn
{
    void Respawn();
}
