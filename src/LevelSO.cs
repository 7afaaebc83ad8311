/// <summary>
/// Data asset for one level: the target prefab to spawn, how many blocks to spawn and whether it is
/// a boss level.
/// </summary>
[UnityEngine.CreateAssetMenu(fileName = "Level", menuName = "ScriptableObjects/LevelObject", order = 1)]
public class LevelSO : UnityEngine.ScriptableObject
{
    public int Index;
    public bool IsBossLevel;
    public HittableObject HittablePrefab;
    public int BlockCount;
}
