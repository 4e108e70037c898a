/// <summary>
/// 摩托车的运行状态
/// </summary>
public enum BikeState
{
    /// <summary>
    /// 在加速中
    /// </summary>
    ACCELERATING,
    /// <summary>
    /// 在刹车中
    /// </summary>
    BRAKING,
    /// <summary>
    /// 未操作
    /// </summary>
    IDLE,
    /// <summary>
    /// 摔倒
    /// </summary>
    CRASHED
}
