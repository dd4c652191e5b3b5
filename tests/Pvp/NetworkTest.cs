/*
 * Checks the event code and the code number of every request and response the two managers send. A
 * second peer joins the in-process room and records the last event it receives. Each send passes
 * an empty Hashtable, and the peer must see event 100 with the expected number under key -20.
 */
using System;
using System.Collections;
using ExitGames.Client.Photon.InProcess;
using Xunit;

// Each request and response goes to the other peer of the room as event 100 with its code.
public class NetworkTest : GameTest
{
	[Fact]
	public void EverySendGoesOutAsEvent100WithItsCode()
	{
		StartGame();
		PhotonRoomPeer other = PhotonRoom.Join(true);
		Manager.PhotonNetworkManager.JoinRoom();
		byte code = 0;
		Hashtable data = null;
		// Only the last event is kept, so each check in sent looks at the send just made. A send
		// that raised nothing would leave the previous code in place.
		other.EventReceived += (c, d) => { code = c; data = d; };
		RequestManager q = Manager.RequestManager;
		ResponseManager r = Manager.ResponseManager;
		Action<Action<Hashtable>, int> sent = (send, expected) => {
			send(new Hashtable());
			Assert.Equal(100, code);
			Assert.Equal(expected, data[-20]);
		};
		// The custom-request overload with UseItem must give 107, the same code SendRequestUseItem
		// gives below.
		sent(d => q.SendCustomRequest(CustomRequest.UseItem, d), 107);
		sent(q.SendRequestPVPAlert, 113);
		sent(q.SendRequestClientReady, 100);
		sent(q.SendRequestStartSetup, 101);
		sent(q.SendRequestStartGame, 102);
		sent(q.SendRequestDataSync, 103);
		sent(q.SendRequestHeroMove, 104);
		sent(q.SendRequestSummon, 105);
		sent(q.SendRequestSpecialAttack, 106);
		sent(q.SendRequestUseItem, 107);
		sent(q.SendRequestUpgradeMP, 108);
		sent(q.SendRequestPVPProfile, 109);
		sent(q.SendStartGameReady, 110);
		sent(q.SendRequestGameEnd, 111);
		sent(q.SendRequestRetryResult, 112);
		// The response codes here run from 150 to 162. GameEnd's 161 is checked only through
		// SendCustomResponse, and no call here sends 153.
		sent(d => r.SendCustomResponse(CustomResponse.GameEnd, d), 161);
		sent(r.SendResponseClientReady, 150);
		sent(r.SendResponseStartSetup, 151);
		sent(r.SendResponseStartGame, 152);
		sent(r.SendResponseHeroMove, 154);
		sent(r.SendResponseSpecialAttack, 156);
		sent(r.SendResponseSummon, 155);
		sent(r.SendResponseUseItem, 157);
		sent(r.SendResponseUpgradeMP, 158);
		sent(r.SendResponsePVPProfile, 159);
		sent(r.SendResponseGameReady, 160);
		sent(r.SendResponseRetry, 162);
	}
}
