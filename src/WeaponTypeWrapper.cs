/// <summary>
/// Read-only holder of one Warfare.WeaponType, set once in the constructor.
/// </summary>
public class WeaponTypeWrapper
{
	private Warfare.WeaponType weapon;
	public Warfare.WeaponType Weapon {
		get {
			return weapon;
		}
	}

	public WeaponTypeWrapper(Warfare.WeaponType weapon)
	{
		this.weapon = weapon;
	}
}
