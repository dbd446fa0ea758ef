using System.Collections.Generic;
using System.Linq;
using BxLib.BxAds.CrossPromotion;
using UnityEngine;
using Xunit;

namespace RaceTheTraffic.Tests
{
	public class BubbleTests
	{
		// records the messages UnscaledPhysicsController sends, with the normal's x
		public class Hits : MonoBehaviour
		{
			public List<string> Log = new List<string>();
			public Vector3 StayNormal;
			void OnUnscaledCollisionEnter(UnscaledCollision c) { Log.Add("Enter " + Mathf.Round(c.normal.x)); }
			void OnUnscaledCollisionStay(UnscaledCollision c) { Log.Add("Stay " + Mathf.Round(c.normal.x)); StayNormal = c.normal; }
			void OnUnscaledCollisionExit(UnscaledCollision c) { Log.Add("Exit"); }
		}

		// a bubble's physics (sphere of radius 0.5) at rest in the lower left of the main menu's screen
		static Hits Ball(float x)
		{
			GameObject g = new GameObject("ball");
			g.transform.position = new Vector3(x, 997, -2);
			g.AddComponent<SphereCollider>().radius = 0.5f;
			g.AddComponent<UnscaledPhysicsObject>();
			return g.AddComponent<Hits>();
		}

		[Fact]
		public void BubblesThatMeetGetEnterStayExitWithNormalsApart()
		{
			// the promotions' own bubbles never meet on their own within a test: two are placed overlapping, then parted
			Play p = Play.Menu();
			// The centres are 0.6 apart with radius 0.5 each, so the two spheres start overlapping
			// by 0.4.
			Hits a = Ball(-4), b = Ball(-3.4f);
			UnscaledPhysicsObject pa = a.GetComponent<UnscaledPhysicsObject>(), pb = b.GetComponent<UnscaledPhysicsObject>();
			p.Run("wait 0.1");
			pb.velocity = new Vector3(3, 0, 0);
			p.Run("wait 0.3");
			// Distinct because a Stay is logged at every step while they touch; each normal points
			// away from the other ball.
			Assert.Equal(new[] { "Enter -1", "Stay -1", "Exit" }, a.Log.Distinct());
			Assert.Equal(new[] { "Enter 1", "Stay 1", "Exit" }, b.Log.Distinct());
			// one whose collision is disabled (as a docked bubble's) moves into the other and touches nothing
			int n = a.Log.Count + b.Log.Count;
			pb.velocity = Vector3.zero;
			pa.velocity = new Vector3(3, 0, 0);
			pa.SetCollisionDisabled(true);
			p.Run("wait 0.3");
			// At rest at -4 and moving at 3 for 0.3 s, the ball ends at -4 + 0.9 = -3.1.
			Assert.Equal(-3.1f, a.transform.position.x, 2);
			Assert.Equal(n, a.Log.Count + b.Log.Count);
			// one that slides up along the other while they touch: the stay carries the normal of the moment
			Hits c = Ball(-1), d = Ball(-0.2f);
			p.Run("wait 0.1");
			d.GetComponent<UnscaledPhysicsObject>().velocity = new Vector3(0, 3, 0);
			p.Run("wait 0.15");
			Assert.True(c.StayNormal.y < -0.3f, c.StayNormal.ToString());
			Play.NoErrors();
		}

		[Fact]
		public void BackgroundTouchEndsBubbleModeAndADockedBubbleTouchedStartsIt()
		{
			Play p = new Play().Run("wait 3", "tap background");
			Assert.False(CrossPromotionManager.GetInstance().isInBubbleMode);
			p.Run("wait 2");
			BubbleController b = Object.FindObjectsOfType<BubbleController>().Single();
			Assert.True(b.docked);
			Assert.EndsWith("promo2", b.url);
			p.Run("tap Bubble(Clone)");
			Assert.False(b.docked);
			Assert.True(CrossPromotionManager.GetInstance().isInBubbleMode);
			Assert.Contains("button background", p.Look());
			p.Run("wait 2.5");
			Assert.EndsWith("promo1", Object.FindObjectsOfType<BubbleController>().Single(x => x.docked).url);
			// Touching a docked bubble only starts bubble mode and never opens its url.
			Assert.False(p.Printed("open " + b.url));
			Play.NoErrors();
		}
	}
}
