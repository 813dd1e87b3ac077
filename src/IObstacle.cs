/// <summary>
/// Obstacles report an InsideObjectTypes.ObstacleType and can be reset.
/// </summary>
public interface IObstacle
{
    InsideObjectTypes.ObstacleType GetType();
    void Reset();
}
