// The host's part: builds the scene's objects in code, with the fields a scene would set, and
// plays input through the engine stand-in's frame loop.
using System.Globalization;
using UnityEngine;

public static class Scene {
	/// <summary>Builds a fresh scene, plays its first frame and returns its ScoreManager.</summary>
	public static ScoreManager Build() {
		Engine.Reset();
		// The ball on a player's layer passes the other player's bar; on layer 9 it meets both.
		Physics2D.IgnoreLayerCollision(8, 12);
		Physics2D.IgnoreLayerCollision(10, 11);

		GameObject ball = new GameObject("Ball") { layer = 8 };
		ball.AddComponent<BallBehaviour>();
		ball.AddComponent<Rigidbody2D>();
		ball.AddComponent<SpriteRenderer>();
		Circle(ball, .1f, false);

		PaddleControl p1 = Paddle("P1", 8, 11, "Horizontal", ball.transform);
		PaddleControl p2 = Paddle("P2", 10, 12, "Horizontal2", ball.transform);
		p1.activeTurn = true;

		GameObject toggle = new GameObject("BallToggle");
		BallToggle ballToggle = toggle.AddComponent<BallToggle>();
		ballToggle.ballObj = ball.transform;
		ballToggle.P1Paddle = p1.transform;
		ballToggle.P2Paddle = p2.transform;
		Circle(toggle, 2.5f, true);

		GameObject title = new GameObject("Title");
		title.AddComponent<SpriteRenderer>();
		GameObject cover = new GameObject("Cover");
		cover.AddComponent<SpriteRenderer>();
		cover.SetActive(false);

		GameObject prefab = new GameObject("Score");
		prefab.AddComponent<ScoreCounter>();
		Child("Digit1", prefab).AddComponent<SpriteRenderer>();
		Child("Digit2", prefab).AddComponent<SpriteRenderer>();
		prefab.SetActive(false);

		GameObject manager = new GameObject("ScoreManager");
		ScoreManager game = manager.AddComponent<ScoreManager>();
		manager.AddComponent<AudioSource>();
		Circle(manager, 4.5f, true); // the arena: leaving it is a miss
		game.p1 = p1.transform;
		game.p2 = p2.transform;
		game.ballObj = ball.transform;
		game.scorePrefab = prefab.transform;
		game.title = title.transform;
		game.Cover = cover.transform;
		game.hit1 = new AudioClip { name = "hit1" };
		game.hit2 = new AudioClip { name = "hit2" };
		game.win = new AudioClip { name = "win" };
		game.lose = new AudioClip { name = "lose" };
		game.back = new AudioClip { name = "back" };

		Engine.Frame();
		return game;
	}

	static PaddleControl Paddle(string name, int playerLayer, int barLayer, string axis, Transform ball) {
		GameObject paddle = new GameObject(name);
		PaddleControl control = paddle.AddComponent<PaddleControl>();
		control.playerLayer = playerLayer;
		control.moveAxis = axis;
		control.moveSpeed = 4;
		control.tranTime = .5f;
		control.ballObj = ball;
		control.hit = new AudioClip { name = "hit" };
		paddle.AddComponent<AudioSource>();

		GameObject bar = Child("Bar", paddle);
		bar.layer = barLayer; // a layer of its own, so the edge areas never find the bar itself
		bar.transform.localPosition = new Vector3(0, 1.87f - 3.4f, 0);
		bar.AddComponent<SpriteRenderer>();
		bar.AddComponent<barCollider>();
		Circle(bar, .4f, false);
		// Each edge area spans from a front corner (toward the centre) to a back one, at a bar's end
		// inside its circle.
		Child("LeftF", bar).transform.localPosition = new Vector3(-.15f, .08f, 0);
		Child("LeftB", bar).transform.localPosition = new Vector3(-.11f, -.02f, 0);
		Child("RightF", bar).transform.localPosition = new Vector3(.15f, .08f, 0);
		Child("RightB", bar).transform.localPosition = new Vector3(.11f, -.02f, 0);
		Child("Track", paddle).AddComponent<SpriteRenderer>();
		return control;
	}

	static GameObject Child(string name, GameObject parent) {
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		return child;
	}

	static void Circle(GameObject owner, float radius, bool isTrigger) {
		CircleCollider2D circle = owner.AddComponent<CircleCollider2D>();
		circle.radius = radius;
		circle.isTrigger = isTrigger;
	}

	/// <summary>Holds paddle one's and paddle two's axes for some frames; false once the game quit.</summary>
	public static bool Play(int frames, float axis1, float axis2) {
		Input.axes["Horizontal"] = axis1;
		Input.axes["Horizontal2"] = axis2;
		for(int i = 0; i < frames; i++)
			if(!Engine.Frame())
				return false;
		return true;
	}

	/// <summary>Releases the Accept button on one frame; false once the game quit.</summary>
	public static bool Accept() {
		Input.released.Add("Accept");
		return Engine.Frame();
	}

	/// <summary>One line read from the game's own state.</summary>
	public static string Status(ScoreManager game) {
		BallBehaviour ball = game.ball;
		Vector3 at = ball.transform.position;
		return string.Format(CultureInfo.InvariantCulture,
			"t={0:0.00} {1} menu={2} button={3} mode={4} scores={5}-{6} high={7} shown={8}/{9} p1={10} p2={11} ball=({12:0.00},{13:0.00}) layer={14} speed={15:0.00}",
			Time.time, game.titlePage ? "title" : "play", ScoreManager.currentMenu, ScoreManager.activeButton, ScoreManager.mode,
			ScoreManager.scores[0], ScoreManager.scores[1], ScoreManager.highScore, Shown(game.scoreDisplays[0]), Shown(game.scoreDisplays[1]),
			Turn(game.Controls[0]), Turn(game.Controls[1]), at.x, at.y, ball.gameObject.layer, ball.rigidbody2D.velocity.magnitude);
	}

	/// <summary>The number a score display shows, read from its digit sprites; "-" while hidden.</summary>
	static string Shown(Transform display) {
		if(!display.gameObject.activeInHierarchy)
			return "-";
		string shown = "";
		foreach(Transform digit in display)
			if(digit.gameObject.activeInHierarchy){
				Sprite sprite = digit.GetComponent<SpriteRenderer>().sprite;
				shown += sprite == null ? "?" : sprite.name; // "?" until its ScoreCounter first runs
			}
		return shown;
	}

	/// <summary>The paddle's angle, with * while it has the turn, or "off" while hidden.</summary>
	static string Turn(PaddleControl paddle) {
		if(!paddle.gameObject.activeInHierarchy)
			return "off";
		return paddle.transform.eulerAngles.z.ToString("0.0", CultureInfo.InvariantCulture) + (paddle.activeTurn ? "*" : "");
	}
}
