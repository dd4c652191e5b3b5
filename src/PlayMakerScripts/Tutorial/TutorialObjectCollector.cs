using UnityEngine;

// The scene objects that the tutorial's PlayMaker actions reach; the PlayMakerFSM beside it is the tutorial's state machine
// that the TutorialManager follows.
public class TutorialObjectCollector : MonoBehaviour
{
	public TutorialManager tutorialManager;
	public CameraMove cameraMove;
	public UnitManager unitManager;
	public HeroControlButton moveLeft;
	public HeroControlButton moveRight;
	public MPButton mpButton;
	public SkillButton skillButton;
	public SummonButton summonButton;
	public SlotItemButton slotItemButton;
	public MPGenerator mpGenerator;
	public ItemPanel itemPanel;
}
