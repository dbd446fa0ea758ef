/*
 * Drives one floating ad bubble. Each frame it damps its own velocity, adds a small turning
 * component while drifting freely, clamps the result and writes it to the sibling
 * UnscaledPhysicsObject, and the physics controller moves the bubble by that velocity. The physics
 * controller reports contacts through the OnUnscaledCollision messages, which reflect or push the
 * velocity and switch the turning on or off. Docking disables collisions and stops all of this
 * logic, so a docked bubble stays where its owner puts it.
 */
using UnityEngine;
using System.Collections;

public class BubbleController : MonoBehaviour
{
	[SerializeField]
	private bool nudge;

	[SerializeField]
	private bool _docked;

	/// <summary>
	/// Setting this also toggles collisions on the physics object, so a docked bubble is skipped by
	/// the pair tests as well as by Update and the collision handlers.
	/// </summary>
	public bool docked 
	{
		get
		{
			return _docked;
		}
		set
		{
			_docked = value;
			physicsObject.SetCollisionDisabled (value);
		}
	}

	[SerializeField]
	private float drag;

	private UnscaledPhysicsObject _physicsObject;
	public UnscaledPhysicsObject physicsObject
	{
		get
		{
			if(!_physicsObject) {
				_physicsObject = GetComponent<UnscaledPhysicsObject>();
			}
			return _physicsObject;
		}
	}

	private Animator _animator;
	private Animator animator
	{
		get
		{
			if(!_animator) {
				_animator = GetComponent<Animator>();
			}
			return _animator;
		}
	}

 	/// <summary>
 	/// _rotate asks for the turning drift; _isRotating marks that a RotateAround coroutine is
 	/// running, so Update starts only one at a time.
 	/// </summary>
 	public bool _rotate;
	public bool _isRotating;
	private Vector3 _rotationVelocity;

	public bool popped;

	[SerializeField]
	private float rotationMagnitude = 0.5f;

	private Vector3 _acceleration;
	public Vector3 _velocity;

	[SerializeField]
	private bool _paused;

	[SerializeField]
	private float m_velocityMax;

	public string imageFileName
	{
		get;
		set;
	}

	public string destinationPackage
	{
		get;
		set;
	}

	private string _url;
	public string url
	{
		get
		{
			return _url;
		}
		set
		{
			_url = value;
		}
	}

	[SerializeField]
	private SpriteRenderer m_outsideBubbleImage;

	[SerializeField]
	private SpriteRenderer m_popBubbleImage;

	[SerializeField]
	private SpriteRenderer m_outsideShineImage;

	public Sprite adSprite
	{
		set
		{
            if(_adSpriteRenderer)
			    _adSpriteRenderer.sprite = value;
		}
	}

	[SerializeField]
    private SpriteRenderer _adSpriteRenderer;


	public float finalScale = 1f;

	/// <summary>
	/// Multiplies rather than sets, so calls compound: two calls with 1.51 leave the collider and
	/// images about 2.28 times their prefab size.
	/// </summary>
	public void SetOutsideBubbleSize(float scale) {
		if(GetComponentInParent<CrossPromotionController>().Is3D) {
			GetComponent<SphereCollider>().radius *= scale;
		} else {
			GetComponent<CircleCollider2D>().radius *= scale;
		}
		m_popBubbleImage.transform.localScale *= scale;
		m_outsideBubbleImage.transform.localScale *= scale;
		m_outsideShineImage.transform.localScale *= scale;
	}

	public void SetOutsideBubbleActive(bool active) {
		m_outsideShineImage.enabled = active;
		m_outsideBubbleImage.enabled = active;
	}

	void Update() {
		if(_docked || _paused) {
			return;
		}

		if(_rotate && !_isRotating) {
			_isRotating = true;
			StartCoroutine(RotateAround());
		}

		UpdateFakePhysics ();
	}

	public void FadeDestroy(float fadeTime) {
		if(popped == false)
			StartCoroutine (FadeDestroyRoutine (fadeTime));
	}

	private IEnumerator FadeDestroyRoutine(float fadeTime) {
		float elapsed = 0f;
		float perc = 0f;
		SpriteRenderer[] sprites = GetComponentsInChildren<SpriteRenderer>();
		// Each frame the alpha moves toward zero by the elapsed fraction, starting from its
		// current value, so the fade compounds and speeds up; Clamp01 makes perc reach exactly 1
		// once elapsed passes fadeTime, which triggers the destroy.
		while(perc <= 1f) {
			if(popped == false)
				foreach(SpriteRenderer sprite in sprites) {
					Color color = sprite.color;
					color.a = Mathf.Lerp(color.a, 0f, perc);
					sprite.color = color;
				}
			if(perc == 1f) {
				Destroy(gameObject);
			}
			elapsed += Time.unscaledDeltaTime;
			perc = Mathf.Clamp01(elapsed / fadeTime);
			yield return null;
		}
	}

	private void Awake() {
		_rotationVelocity = Vector3.zero;
	}

	private void UpdateFakePhysics() {
		if(_paused) {
			return;
		}

		// Frame-rate dependent damping: with drag 2 and a 0.02 s frame, the velocity keeps 96
		// percent of itself.
		_velocity += -_velocity * drag * Time.unscaledDeltaTime;
		Vector3 velocity = _velocity + _rotationVelocity;
		velocity.z = 0f;
		// Both axes use the x scale, so at lossyScale.x 0.2 each component stays within plus or
		// minus 5.
		velocity.x = Mathf.Clamp(velocity.x, -25f * transform.lossyScale.x, 25f * transform.lossyScale.x);
		velocity.y = Mathf.Clamp(velocity.y, -25f * transform.lossyScale.x, 25f * transform.lossyScale.x);
		physicsObject.velocity = velocity;
	}

	private IEnumerator RotateAround() {
		if(!_docked && !_paused) {
			float _rotationMagnitude = rotationMagnitude * transform.lossyScale.x;

			// A nearly still bubble is kicked diagonally down and left (z is zeroed later), giving
			// the turning a direction to start from.
			if(_velocity.magnitude <= 0.1f * transform.lossyScale.x) {
				_velocity = -Vector3.one * _rotationMagnitude;
			}
			while(_rotate) {
				if(!_docked && !_paused) {
					// The current direction of travel is turned 15 degrees per second about z and
					// scaled, so the added component bends the path into a curve until a collision
					// clears _rotate.
					_rotationVelocity = physicsObject.velocity.normalized;
					_rotationVelocity = Quaternion.AngleAxis(15f * Time.unscaledDeltaTime, Vector3.forward) * _rotationVelocity * _rotationMagnitude;
				}

				yield return null;
			}

			_rotationVelocity = Vector3.zero;
			_isRotating = false;
		}
	}

	public void ZoomBubble() {
		StartCoroutine (ZoomBubbleRoutine(0.8f));
	}

	private IEnumerator ZoomBubbleRoutine(float zoomTime) {
		float elapsed = 0f;

		float perc = 0f;

		while(perc < 1f) {
			perc = Mathf.Clamp01(elapsed / zoomTime);
			float scale = transform.localScale.x;
			transform.localScale = Vector3.one * Mathf.Lerp(scale, finalScale, perc);
			elapsed += Time.unscaledDeltaTime;
			yield return null;
		}
	}

	void OnUnscaledCollisionEnter(UnscaledCollision collision) {
		if(_docked || _paused) {
			return;
		}
		if(collision.otherObject.gameObject.CompareTag("Bubble")) {
			// The normal points away from the other object, so two bubbles separate at half their
			// relative speed; anything else reflects 60 percent of the current velocity.
			_velocity = (collision.relativeVelocity.magnitude * 0.5f) * collision.normal;
		} else {
			_velocity = Vector3.Reflect(physicsObject.velocity * 0.6f, collision.normal);
		}

		if(_rotate) {
			_rotate = false;
		}
	}

	void OnUnscaledCollisionStay(UnscaledCollision collision) {
		if(_docked || _paused) {
			return;
		}
		if(collision.otherObject.gameObject.CompareTag("Bubble")) {
			// The push grows with contact time: at scale 1, after 0.5 s it adds 0.1 every frame.
			// ExtraBubbleCollider pushes ten times harder, and other contacts such as borders only
			// restart the turning.
			_velocity += Vector3.Scale(collision.normal, transform.lossyScale) * collision.collisionTime * 0.2f;

			if(animator.speed != 15f) {
				animator.speed = 15f;
			}

			if(_rotate) {
				_rotate = false;
			}
		} else if(collision.otherObject.gameObject.CompareTag("ExtraBubbleCollider")) {
			_velocity += Vector3.Scale(collision.normal, transform.lossyScale) * collision.collisionTime * 2f;
		} else {
			if(!_rotate) {
				_rotate = true;
			}
		}
	}

	/// <summary>
	/// Restores the turning drift and the normal animation speed that contact with another bubble
	/// changed.
	/// </summary>
	void OnUnscaledCollisionExit() {
		if(_docked || _paused) {
			return;
		}

		if(!_rotate) {
			_rotate = true;
		}

		if(animator.speed != 1f) {
			animator.speed = 1f;
		}
	}

	// Debug
	void OnDrawGizmos() {
		if(physicsObject) {
			Debug.DrawRay(transform.position, physicsObject.velocity, Color.white);
		}
	}
}
