/// <summary>
/// Unity layer numbers 8 to 15, which start at Unity's first user layer, 8.
/// </summary>
public enum CustomLayer
{
	AllyBody = 8,
	AllySight = 9,
	EnemyBody = 10,
	EnemySight = 11,
	AllyPortal = 12,
	AllyPortalSight = 13,
	EnemyPortal = 14,
	EnemyPortalSight = 15
}
