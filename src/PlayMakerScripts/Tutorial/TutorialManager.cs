using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public enum TutorialChecking
	{
		NONE, HERO_MOVE, ENEMY_COMING, KILL_ENEMY, ENEMY_ATTACK, SKILL_ATTACK, DROP_COINS,
		SUMMON_ALLY, DROP_MP, PICK_ITEM, USE_ITEM, MP_LEVEL_UP, DESTROY_PORTA
	}

	public int tutorialSection;
	public Character enemy;
	public Character ally;
	public GameObject dropItem;

	public void AddEnemy(string armyKey, Vector3 position)
	{
		throw new System.NotImplementedException();
	}

	public void AddItem(string itemKey, Vector3 position)
	{
		throw new System.NotImplementedException();
	}

	public void SetAlly(GameObject go)
	{
		throw new System.NotImplementedException();
	}

	public void setArrowPoint(bool show)
	{
		throw new System.NotImplementedException();
	}

	public void showPointer(string name)
	{
		throw new System.NotImplementedException();
	}

	public void setupSkill()
	{
		throw new System.NotImplementedException();
	}

	public void EndTutorial()
	{
		throw new System.NotImplementedException();
	}
}
