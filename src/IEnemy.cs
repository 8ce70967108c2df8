/// <summary>
/// Contract for enemies that can be activated, report detection, track life and take damage.
/// </summary>
public interface IEnemy
{
    void DeactiveEnemy();
    void ActiveEnemy();
    bool GetPlayerIsDetected();
    int GetLife();
    int GetMaxLife();
    void TakesDamage(int _playerDamage);
}
