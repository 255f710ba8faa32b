/*
 * Moves the player through a chain of curved pipes by rotating the pipe system rather than moving
 * the player, and handles lane turns, jumps and the crash. Start takes the first pipe from
 * pipeSystem and aligns the world. Each LateUpdate advances systemRotation by the distance
 * travelled, moves to the next pipe once the curve angle is used up, and adds to GameManager's
 * distance while alive. Swipe touches set touchArea, which UpdateAvatarRotation reads to turn the
 * avatar 45 degrees around the pipe and start a jump. A failed revive calls PlayerCrash.
 */
using DG.Tweening;
using SecPlayerPrefs;
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
	#region Fields

	public PipeSystem pipeSystem;
	public float velocity;
	public float sphereVelocity;
	public float rotationVelocity;


	[Space] public Text scoreLabel;

	[Space][SerializeField] private ParticleSystem explosionParticles;
	[Header("Jump")][SerializeField] private GameObject playerAvatar;
	[SerializeField] private GameObject playerRotater;
	[SerializeField] private float jumpPower;
	[SerializeField] private int numJumps;
	[SerializeField] private float duration;

	private Pipe currentPipe;
	/// <summary>
	/// Degrees of pipe curve per unit of distance for the current pipe, set in SetupCurrentPipe.
	/// </summary>
	private float deltaToRotation;
	private float systemRotation;
	private float worldRotation;
	private float avatarRotation;
	private float distancePassed;
	
	private bool rotating;
	private TouchArea touchArea;
	private bool isLive = true;
	private bool isRevive = true;

	private Transform world;
	private Transform rotater;

	private GameManager gm;

	#endregion

	#region Init

	private void OnEnable()
	{
		SwipeDetector.OnTouch += GetTouch;
		GameMenu.OnReviveFailure += PlayerCrash;
	}

	private void OnDisable()
	{
		SwipeDetector.OnTouch -= GetTouch;
		GameMenu.OnReviveFailure -= PlayerCrash;
	}

	// INIT
	private void Start()
	{
		gm = GameManager.Instance;

		isLive = true;

		world = pipeSystem.transform.parent;
		rotater = transform.GetChild(0);
		currentPipe = pipeSystem.SetupFirstPipe();

		SetupCurrentPipe();
	}

	#endregion

	#region Update

	private void LateUpdate()
	{
		float deltaX = velocity * Time.deltaTime;
		systemRotation += deltaX * deltaToRotation;

		// Distance calculation 
		if (isLive)
		{
			gm.distancePassed += deltaX;
		}

		if (gm != null)
		{
			// Set passed distance to UI displayer
			scoreLabel.text = Mathf.RoundToInt(gm.distancePassed).ToString();
            scoreLabel.color = gm.GetColor;
		}

		// When a step passes the end of the curve, the overshoot is turned back into distance, the
		// next pipe is set up (which changes deltaToRotation), and the overshoot is carried onto
		// the new curve. Example: curve angle 30, systemRotation 32 and deltaToRotation 2 give 1
		// unit left over, and a new pipe with deltaToRotation 4 starts at systemRotation 4.
		if (systemRotation >= currentPipe.CurveAngle)
		{
			deltaX = (systemRotation - currentPipe.CurveAngle) / deltaToRotation;
			currentPipe = pipeSystem.SetupNextPipe();
			SetupCurrentPipe();
			systemRotation = deltaX * deltaToRotation;
		}

		pipeSystem.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, systemRotation);
		UpdateAvatarRotation();
	}

	void GetTouch(AreaData areaData)
	{
		touchArea = areaData.Area;
	}

	/// <summary>
	/// Each tap moves the target angle by 45 degrees and resets touchArea, so a touch counts only
	/// once. A single 45-degree step can leave the range by at most one turn, so one wrap brings it
	/// back into [0, 360).
	/// </summary>
	private void UpdateAvatarRotation()
	{
		if (touchArea == TouchArea.Left)
		{
			avatarRotation -= 45.0f;
			rotating = true;
			PlayerJump();

			touchArea = TouchArea.None;
		}
		else if (touchArea == TouchArea.Right)
		{
			avatarRotation += 45.0f;
			rotating = true;
			PlayerJump();

			touchArea = TouchArea.None;
		}

		if (avatarRotation < 0.0f)
		{
			avatarRotation += 360.0f;
		}
		else if (avatarRotation >= 360.0f)
		{
			avatarRotation -= 360.0f;
		}

		// The lerp factor deltaTime*rotationVelocity eases the turn toward the target. Within 0.01
		// degrees it snaps to the target and clears rotating, so the lerp does not run on
		// indefinitely.
		if (rotating)
		{
			Quaternion newRotation = Quaternion.Euler(new Vector3(avatarRotation, 0.0f, 0.0f));

			// If rotation magnitude is high enough - use lerp
			if (Quaternion.Angle(rotater.localRotation, newRotation) > 0.01f)
			{
				rotater.localRotation = Quaternion.Lerp(rotater.localRotation, newRotation,
					Time.deltaTime * rotationVelocity);
			}
			else
			{
				rotater.localRotation = newRotation;
				rotating = false;
			}
		}

		if(playerAvatar != null)
		{
			// Dividing by timeScale keeps the ball's spin independent of slowed or sped-up time,
			// and the zero check skips the division while time is stopped.
			if (Time.timeScale != 0)
			{
				playerRotater.transform.Rotate(new Vector3(playerRotater.transform.localRotation.x,
					playerRotater.transform.localRotation.y,
					playerRotater.transform.localRotation.z + velocity * sphereVelocity * Time.deltaTime / Time.timeScale) *
				                               -1.0f);
			}
		}
		
	}

	private void SetupCurrentPipe()
	{
		// A full circle of radius r is 2πr long, so 360/(2πr) converts distance into degrees; a
		// radius of 10 gives about 5.73 degrees per unit.
		deltaToRotation = 360.0f / (2.0f * Mathf.PI * currentPipe.CurveRadius);

		// Relative rotations add up so the world turns to line up with each new pipe, and the sum
		// is wrapped once into [0, 360).
		worldRotation += currentPipe.RelativeRotation;

		if (worldRotation < 0.0f)
		{
			worldRotation += 360.0f;
		}
		else if (worldRotation >= 360.0f)
		{
			worldRotation -= 360.0f;
		}

		world.localRotation = Quaternion.Euler(worldRotation, 0.0f, 0.0f);
	}

	// PLAYER MECHANICS
	private void PlayerJump()
	{
		if (playerAvatar != null)
		{
			// A jump starts only when the avatar is at or below height 0.2, so taps in mid-air
			// still turn the player but don't stack jumps.
			if (playerAvatar.transform.localPosition.y <= 0.2f)
			{
				playerAvatar.transform.DOLocalJump(Vector3.zero, jumpPower, numJumps, duration);
			}
		}	
	}
	#endregion
	/// <summary>
	/// Reached only through GameMenu.OnReviveFailure. Clearing isLive stops distance from being
	/// added. Once the avatar is destroyed, the null checks in UpdateAvatarRotation and PlayerJump
	/// skip it.
	/// </summary>
	private void PlayerCrash()
	{
        explosionParticles.Play();
		Audio.Instance.PlaySound(SourceStream.Second, AudioType.Effect, 0);
		isLive = false;
		Destroy(playerAvatar);
	}
}
