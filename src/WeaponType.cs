/// <summary>
/// Three weapon kinds: two gatling variants and one pounder.
/// </summary>
public enum WeaponType
{
    GATLING_NORMAL,
    GATLING_EMP,
    POUNDER_STANDARD
}
