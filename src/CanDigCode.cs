/// <summary>
/// Outcomes of a dig check: Yes permits digging, others name the obstacle.
/// </summary>
public enum CanDigCode {
    Yes = 0,
    NoSoil = 1,
    NonDiggableObjectInWay = 2,
    HoleInWay = 3,
    DontHaveRequiredItem = 4,
    Undiggable = 5,
}
public delegate void DialoguerCallback();
