using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The first commit's scene scripts that need only the engine: ButtonTransponder, PhysicsEventDispatcher, TouchBlocker.
public class SceneScriptsTest : GameTest
{
	public class Receiver : MonoBehaviour
	{
		public List<string> calls = new List<string>();

		void Answer(ButtonTransponder sender)
		{
			calls.Add(sender.name);
		}
	}

	[Fact]
	public void ButtonTransponderCallsItsDelegatesOnClickPressAndRelease()
	{
		GameObject go = Engine.Build("Button\n\t+BoxCollider\n\t+ButtonTransponder mode=byDelegate");
		ButtonTransponder button = go.GetComponent<ButtonTransponder>();
		List<string> calls = new List<string>();
		button.onClickButton = () => calls.Add("click");
		button.onPressButton = () => calls.Add("press");
		button.onRelessButton = () => calls.Add("release");

		go.SendMessage("OnClick");
		go.SendMessage("onPress", true);
		go.SendMessage("onPress", false);

		Assert.Equal(new[] { "click", "release", "press" }, calls);
	}

	[Fact]
	public void ButtonTransponderSendsItsMessageOnlyForItsTrigger()
	{
		GameObject root = Engine.Build("Root\n\tReceiver\n\t\t+SceneScriptsTest+Receiver\n\tButton\n\t\t+ButtonTransponder mode=byMessage trigger=onRelease msgReceiver=@Receiver msgCall=Answer");
		GameObject button = root.transform.Find("Button").gameObject;
		Receiver receiver = root.GetComponentInChildren<Receiver>();

		button.SendMessage("OnClick");
		button.SendMessage("onPress", false);
		Assert.Empty(receiver.calls);

		button.SendMessage("onPress", true);
		Assert.Equal(new[] { "Button" }, receiver.calls);
	}

	[Fact]
	public void PhysicsEventDispatcherRaisesTriggerAndCollisionEvents()
	{
		GameObject sensor = Engine.Build("Sensor\n\t+Rigidbody isKinematic=true\n\t+BoxCollider isTrigger=true size=2,2,2\n\t+PhysicsEventDispatcher");
		GameObject wall = Engine.Build("Wall\n\t+Rigidbody isKinematic=true\n\t+BoxCollider size=2,2,2\n\t+PhysicsEventDispatcher");
		GameObject visitor = Engine.Build("Visitor pos=10,0,0\n\t+BoxCollider size=1,1,1");
		List<string> events = new List<string>();
		PhysicsEventDispatcher trigger = sensor.GetComponent<PhysicsEventDispatcher>();
		trigger.TriggerEnterHandler += other => events.Add("enter " + other.name);
		trigger.TriggerStayHandler += other => events.Add("stay " + other.name);
		trigger.TriggerExitHandler += other => events.Add("exit " + other.name);
		PhysicsEventDispatcher solid = wall.GetComponent<PhysicsEventDispatcher>();
		solid.CollisionEnterHandler += c => events.Add("hit " + c.gameObject.name);
		solid.CollisionExitHandler += c => events.Add("left " + c.gameObject.name);
		wall.transform.position = new Vector3(-10, 0, 0);

		Engine.Step();
		visitor.transform.position = Vector3.zero;
		Engine.Run(2);
		visitor.transform.position = new Vector3(-10, 0, 0);
		Engine.Step();
		visitor.transform.position = new Vector3(10, 0, 0);
		Engine.Step();

		Assert.Equal(new[] { "enter Visitor", "stay Visitor", "hit Visitor", "exit Visitor", "left Visitor" }, events);
	}

	[Fact]
	public void TouchBlockerRemovesItselfOnItsFirstFrame()
	{
		GameObject blocker = Engine.Build("Blocker\n\t+BoxCollider\n\t+TouchBlocker");
		Assert.True(blocker);

		Engine.Step();

		Assert.False(blocker);
		Assert.Null(GameObject.Find(blocker.name));
	}
}
