/*
 * Floating UI text that acts as a template, a world-following message or a reusable standalone
 * panel. The template methods CreateGameObject clone the object, fill in its texts and tint its
 * outlines. Each clone points messScreenObj at itself, so its own Update types the text and,
 * unless stacked or frozen, tracks worldPos on the canvas. ShowStandaloneText reuses the object in
 * place: it types the main text and shows the score after the secondFella delay. SetToDestroy adds
 * a timed destroy and also a destroy when a scene load starts, and a linked CharacterZero removes
 * the message once the character is gone. Static helpers project world points to the screen and
 * clamp an edge arrow.
 */
using Ports.Utils;
using UnityEngine;
using UnityEngine.UI;

public class MessageLive : MonoBehaviour
{
	/// <summary>
	/// Caches the RectTransform on first use, so later calls skip GetComponent.
	/// </summary>
	internal RectTransform GetRT()
	{
		if (!this.rt)
		{
			this.rt = base.GetComponent<RectTransform>();
		}
		return this.rt;
	}

	public void EnableICons(bool enableThose)
	{
		foreach (Image image in this.icons)
		{
			image.enabled = enableThose;
		}
	}

	private void OnEnable()
	{
		// Only trigger instances notify the system. Clones made by the world-position
		// CreateGameObject set isTrigger to false.
		if (this.isTrigger)
		{
			MessageLiveSystem.ShowMessage(this);
		}
	}

	private void OnDisable()
	{
		if (this.isTrigger)
		{
			MessageLiveSystem.HideMessage(this);
		}
	}

	/// <summary>
	/// Besides the timed destroy, destroyOnLoad makes Update destroy the object earlier if a scene
	/// load begins.
	/// </summary>
	public void SetToDestroy(float destroyTime = 12f)
	{
		this.destroyOnLoad = true;
		global::UnityEngine.Object.Destroy(base.gameObject, destroyTime);
	}

	/// <summary>
	/// Only deactivates, so the object survives for a later ShowStandaloneText.
	/// </summary>
	internal void Clean()
	{
		base.gameObject.SetActive(false);
	}

	private void Update()
	{
		// A linked character that was destroyed, or that is no longer alive, takes this message
		// down with it.
		if (this.hasLiveObjRef && (!this.liveRef || !this.liveRef.IsAlive()))
		{
			global::UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		if (this.destroyOnLoad && MadMulletCopTM.IsLoadingScene())
		{
			global::UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		if (this.movingUp)
		{
			Vector2 anchoredPosition = this.GetRT().anchoredPosition;
			// Rises 180 canvas units per second of scaled time.
			anchoredPosition.y += global::UnityEngine.Time.deltaTime * 180f;
			this.GetRT().anchoredPosition = anchoredPosition;
		}
		// A clone points messScreenObj at itself, so UpdateText retypes messageToDisplay from the
		// first character. The full text set at creation is therefore replaced on the first frame.
		if ((this.isTrigger && this.messScreenObj) || this.messScreenObj)
		{
			this.messScreenObj.UpdateText(this.messageToDisplay);
			// Without a cached camera the text still advances, but the position is not updated.
			if (!CameraCache.exists)
			{
				return;
			}
			// Stacked messages, and those frozen by avoidWorldPosUpdate, keep their current
			// anchored position.
			if (this.isStacked || this.avoidWorldPosUpdate)
			{
				return;
			}
			this.UpdatePosOnWorld();
			return;
		}
		else if (this.standalone)
		{
			this.UpdateText(this.messageToDisplay);
		}
	}

	/// <summary>
	/// Projects worldPos to pixels and normalises it by the screen size. It clamps the result to
	/// 0.1–0.9 and scales it to the canvas, measured from the canvas centre. Example with a
	/// 1920×1080 canvas: normalised x 1.2 clamps to 0.9, giving 1920·0.9 − 960 = 768.
	/// </summary>
	public void UpdatePosOnWorld()
	{
		RectTransform canvasRect = MessageLiveSystem.GetCanvasRect();
		Vector3 screenPos = CameraCache.main.WorldToScreenPoint(this.worldPos);
		float halfScreenHeight = (float)Screen.height * 0.5f;
		int offscreenY = Screen.height + margin;
		// A point behind the camera (z < 0) has y moved past the top edge (lower half) or below
		// the bottom edge (upper half). After clamping it is pinned at 0.9 or 0.1, for example
		// 1100/1080 → 0.9.
		if (screenPos.z < 0f)
		{
			if (screenPos.y <= halfScreenHeight)
			{
				screenPos.y = (float)offscreenY;
			}
			else if (screenPos.y > halfScreenHeight)
			{
				screenPos.y = (float)this.minimum;
			}
		}
		screenPos.x /= (float)Screen.width;
		screenPos.y /= (float)Screen.height;
		screenPos.x = Mathf.Clamp(screenPos.x, 0.1f, 0.9f);
		screenPos.y = Mathf.Clamp(screenPos.y, 0.1f, 0.9f);
		Vector2 sizeDelta = canvasRect.sizeDelta;
		float x = sizeDelta.x;
		float y = sizeDelta.y;
		// A normalised 0.5 on both axes maps to (0, 0), the canvas centre.
		this.messScreenObj.SetAnchoredPosition(new Vector2(x * screenPos.x - x / 2f, screenPos.y * y - y / 2f));
	}

	internal void SetColor(Color color)
	{
		this.textScore.color = color;
		this.textSecs.color = color;
	}

	internal void AddObjectLiveRef(CharacterZero g)
	{
		this.hasLiveObjRef = true;
		this.liveRef = g;
	}

	internal void EnableMovingUp()
	{
		this.movingUp = true;
	}

	/// <summary>
	/// GetRT assigns rt as a side effect, so rt is set before use.
	/// </summary>
	private void SetAnchoredPosition(Vector2 screenpos)
	{
		if (!this.rt)
		{
			this.GetRT();
		}
		this.rt.anchoredPosition = screenpos;
	}

	/// <summary>
	/// Typewriter effect. Each frame the timer drops by deltaTime and, once it is negative, gains
	/// 0.015 and reveals one more character. That is at most one character per frame, so frames
	/// longer than 0.015 s type slower than about 66 characters per second.
	/// </summary>
	private void UpdateText(string txt)
	{
		if (this.charIndex < txt.Length)
		{
			this.timer -= Time.deltaTime;
			if (this.timer < 0f)
			{
				this.timer += 0.015f;
				this.charIndex++;
				this.text.text = txt.Substring(0, this.charIndex) ?? "";
				StringMap.instance.FixMyFont(this.text);
				// The background is resized after each character to match the text rect.
				this.bgTransform.sizeDelta = this.text.rectTransform.sizeDelta;
				return;
			}
		}
		else if (this.secondFella > 0f)
		{
			this.secondFella -= Time.deltaTime;
			if (this.secondFella <= 0f)
			{
				this.textScore.text = this.messageToDisplay2;
				StringMap.instance.FixMyFont(this.textScore);
				if (this.messageToDisplay2 == "" && this.likeIcon)
				{
					this.likeIcon.enabled = false;
				}
			}
		}
	}

	/// <summary>
	/// A standalone message is only hidden. Otherwise the linked screen object is destroyed and
	/// unlinked, and this object is left alone.
	/// </summary>
	internal void DestroyGameObject()
	{
		if (this.standalone)
		{
			base.gameObject.SetActive(false);
			return;
		}
		if (this.messScreenObj)
		{
			global::UnityEngine.Object.Destroy(this.messScreenObj.gameObject);
			this.messScreenObj = null;
		}
	}

	/// <summary>
	/// Instantiates the given prefab next to the system and links it as the screen object. Marking
	/// this object as a trigger makes its OnEnable and OnDisable report to MessageLiveSystem.
	/// </summary>
	internal MessageLive CreateGameObject(GameObject messageRef, MessageLiveSystem instance)
	{
		GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(messageRef);
		gameObject.transform.SetParent(instance.transform.parent, false);
		this.messScreenObj = gameObject.GetComponent<MessageLive>();
		this.messScreenObj.BootUp();
		gameObject.SetActive(true);
		this.isTrigger = true;
		return this.messScreenObj;
	}

	public void ShowStandaloneText(string txt1, string txt2, string txt3)
	{
		// BootUp restores the score delay and clears the main text, and charIndex = 0 restarts
		// typing. The score text appears now and is written again after the delay.
		this.BootUp();
		base.gameObject.SetActive(true);
		this.textScore.text = txt2;
		StringMap.instance.FixMyFont(this.textScore);
		this.textMultiplier.text = txt3;
		StringMap.instance.FixMyFont(this.textMultiplier);
		this.charIndex = 0;
		this.standalone = true;
		this.messageToDisplay = txt1;
		this.messageToDisplay2 = txt2;
		Animator component = base.GetComponent<Animator>();
		component.SetTrigger("playEnter");
		component.SetTrigger("forceRestart");
	}

	/// <summary>
	/// Built first with the red negative tint, then both outline arrays are recoloured. Each
	/// outline keeps its own alpha.
	/// </summary>
	internal MessageLive CreateGameObject(Vector3 position, string text, string text2, Transform parent, Color color)
	{
		MessageLive messageLive = this.CreateGameObject(position, text, text2, parent, false);
		foreach (Outline outline in messageLive.outlines)
		{
			Color effectColor = color;
			effectColor.a = outline.effectColor.a;
			outline.effectColor = effectColor;
		}
		foreach (Outline outline in messageLive.outlines0)
		{
			Color effectColor = color;
			effectColor.a = outline.effectColor.a;
			outline.effectColor = effectColor;
		}
		return messageLive;
	}

	internal MessageLive CreateGameObject(Vector3 position, string text, string text2, Transform parent, bool isPositive)
	{
		// Clones this object, which serves as the template, and sets messScreenObj to the clone
		// itself so its Update follows worldPos. A positive message gets green outlines, otherwise
		// red, and each outline keeps its alpha.
		GameObject gameObject = global::UnityEngine.Object.Instantiate<GameObject>(base.gameObject);
		gameObject.transform.SetParent(parent, false);
		MessageLive component = gameObject.GetComponent<MessageLive>();
		component.isTrigger = false;
		component.messScreenObj = component;
		component.worldPos = position;
		component.BootUp();
		component.messageToDisplay = text;
		component.messageToDisplay2 = text2;
		component.text.text = text;
		StringMap.instance.FixMyFont(component.text);
		component.textScore.text = text2;
		StringMap.instance.FixMyFont(component.textScore);
		foreach (Outline outline in component.outlines)
		{
			Color effectColor = isPositive ? Color.green : Color.red;
			effectColor.a = outline.effectColor.a;
			outline.effectColor = effectColor;
		}
		component.isPositive = isPositive;
		gameObject.SetActive(true);
		return component;
	}

	/// <summary>
	/// The first call stores the configured secondFella. Later calls restore it, because UpdateText
	/// counts secondFella down to zero or below.
	/// </summary>
	internal void BootUp()
	{
		if (!this.first)
		{
			this.secsec = this.secondFella;
			this.first = true;
		}
		else
		{
			this.secondFella = this.secsec;
		}
		this.text.text = "";
	}

	public static Vector3 GetScreenPosition(Camera mainCamera, Vector3 targetPosition)
	{
		return mainCamera.WorldToScreenPoint(targetPosition);
	}

	public static bool IsTargetVisible(Vector3 screenPosition)
	{
		// Visible only when the point is in front of the camera and strictly inside the screen.
		return screenPosition.z > 0f && screenPosition.x > 0f && screenPosition.x < (float)Screen.width && screenPosition.y > 0f && screenPosition.y < (float)Screen.height;
	}

	/// <summary>
	/// Shifts the point to be relative to screenCentre and mirrors it if it is behind the camera.
	/// It then intersects the ray at that angle with the vertical edge at ±bounds.x, or with the
	/// horizontal edge if that hit lies beyond ±bounds.y. Example: centre (960, 540), bounds (900,
	/// 500), point (2000, 1040). Relative (1040, 500) gives slope 0.4808 and y = 432.7 &lt; 500, so
	/// the result is (1860, 972.7).
	/// </summary>
	public static void GetArrowIndicatorPositionAndAngle(ref Vector3 screenPosition, ref float angle, Vector3 screenCentre, Vector3 screenBounds)
	{
		screenPosition -= screenCentre;
		if (screenPosition.z < 0f)
		{
			screenPosition *= -1f;
		}
		angle = Mathf.Atan2(screenPosition.y, screenPosition.x);
		float slope = Mathf.Tan(angle);
		if (screenPosition.x > 0f)
		{
			screenPosition = new Vector3(screenBounds.x, screenBounds.x * slope, 0f);
		}
		else
		{
			screenPosition = new Vector3(-screenBounds.x, -screenBounds.x * slope, 0f);
		}
		if (screenPosition.y > screenBounds.y)
		{
			screenPosition = new Vector3(screenBounds.y / slope, screenBounds.y, 0f);
		}
		else if (screenPosition.y < -screenBounds.y)
		{
			screenPosition = new Vector3(-screenBounds.y / slope, -screenBounds.y, 0f);
		}
		screenPosition += screenCentre;
	}

	public bool isTrigger = true;

	public string messageToDisplay;

	public string messageToDisplay2;

	private bool isPositive;

	public Font fontPositive;

	public Font fontNegative;

	public Image likeIcon;

	private const int margin = 20;

	public bool standalone;

	public Image[] icons;

	internal bool avoidWorldPosUpdate;

	private bool destroyOnLoad;

	private bool hasLiveObjRef;

	private CharacterZero liveRef;

	private bool movingUp;

	private RectTransform rt;

	private MessageLive messScreenObj;

	public RectTransform bgTransform;

	public Text text;

	public Text textScore;

	public Text textMultiplier;

	public Text textSecs;

	private Vector3 worldPos;

	/// <summary>
	/// Y used for behind-camera points in the upper half, just below the screen.
	/// </summary>
	private int minimum = -margin;

	/// <summary>
	/// While true, Update never moves the message to its world position.
	/// </summary>
	public bool isStacked = true;

	public Outline[] outlines0;

	public Outline[] outlines;

	private int charIndex;

	/// <summary>
	/// Seconds, after typing ends, before the score text is written.
	/// </summary>
	public float secondFella = 0.07f;

	private float timer;

	private bool first;

	/// <summary>
	/// Copy of the configured secondFella kept by BootUp.
	/// </summary>
	private float secsec;
}
