#define DEBUG_TRACE

using UnityEngine;

/// <summary>
/// Game scenery object.
/// </summary>
public class GameSceneryObject : MonoBehaviour
{
	/// <summary>
	/// The current cell.
	/// </summary>
	public stCell CurrentCell;
	
	/// <summary>
	/// The is moving.
	/// </summary>
	public bool IsMoving = false;
	
	/// <summary>
	/// The is rotating.
	/// </summary>
	public bool IsRotating = false;
	
	/// <summary>
	/// The is on crossroad.
	/// </summary>
	public bool IsOnCrossroad = false;
	
	/// <summary>
	/// The position.
	/// </summary>
	private Vector3 m_Position;
	
	/// <summary>
	/// The transform.
	/// </summary>
	private Transform m_Transform;
	
	/// <summary>
	/// The animation on the object or one of its children.
	/// </summary>
	private Animation currentAnimation;
	
	/// <summary>
	/// The dj obstacle.
	/// </summary>
	private DuckJumpObstacle djObstacle;
	
	/// <summary>
	/// The rotation.
	/// </summary>
	public float Rotation = 0;
	
	/// <summary>
	/// The multiplier applied to the movement offset.
	/// </summary>
	public float OffsetMultiplier = 1.0f;
	
	/// <summary>
	/// The offset from base position.
	/// </summary>
	public Vector3 PositionOffset = Vector3.zero;
	
	/// <summary>
	/// The animation to play once the player reaches the object's cell.
	/// </summary>
	public string AnimationToPlayOnActivate = string.Empty;
	
	/// <summary>
	/// The animation to play on start.
	/// </summary>
	public string AnimationToPlayOnStart = string.Empty;
	
	/// <summary>
	/// The start.
	/// </summary>
	private void Start()
	{
		// Try to get the animation that is attached to the model
		currentAnimation = gameObject.animation;
		// The legacy animation shortcut only finds an Animation on this object itself, so a model
		// with the component on a child falls back to the child search.
		if (currentAnimation == null)
			currentAnimation = gameObject.transform.GetComponentInChildren<Animation>();
		
		// Runs even when the search above found nothing and when the start clip name is empty, so
		// Play receives whatever was found.
		TorriRo.Animation.Play(currentAnimation, AnimationToPlayOnStart);
		
		// Get the transform
		m_Transform = transform;
		
		// If this element is moving, then update the position
		if ( IsMoving )
			UpdatePositionForTime(0);
		
		// If this is a kickable object, then cache it
		djObstacle = GetComponent<DuckJumpObstacle>();
		// The obstacle part can sit on a child. When one is found, Update rotates that part and
		// leaves this object's own rotation alone.
		if (djObstacle == null)
			djObstacle = GetComponentInChildren<DuckJumpObstacle>();
	}
	
	/// <summary>
	/// The update.
	/// </summary>
	private void Update()
	{
		// Are we moving?
		if ( IsMoving && CurrentCell == GameData.PlayerCurrentCell )
		{
			// Only objects on the player's current cell are driven, and they are driven every
			// frame while the player stays there.
			TorriRo.Animation.Play(currentAnimation, AnimationToPlayOnActivate);
			UpdatePositionForTime(GameData.PlayerTimer);
		}
		
		// Is there a different orientation?
		if ( Rotation != 0 )
		{
			// It is rotated
			if (djObstacle != null)
				djObstacle.transform.localRotation = Quaternion.Euler(0, 0, Rotation);
			else
				m_Transform.localRotation = Quaternion.Euler(0, 0, Rotation);
		}
	}
	
	/// <summary>
	/// Updates the position for time.
	/// </summary>
	/// <param name="time"></param>
	private void UpdatePositionForTime(float time)
	{
		// Update position
		m_Position = CurrentCell.CellPosition;
		
		// Lerp the position
		float offset_f = (1.0f - time) * 6.0f - 3.0f;
		// At time 0 the offset is +3, at 0.5 it is 0 and at 1 it is -3, so the object crosses 6
		// units of the cell over the timer. A multiplier of 2 doubles that to +6 down to -6.
		offset_f *= OffsetMultiplier;
		if ( !IsOnCrossroad )
		{
			// On a straight cell the object moves along the cell's own axis. North and East add
			// the offset and South and West subtract it, so as time rises a North object's z falls
			// by 6.
			switch ( CurrentCell.CellDirection )
			{
			case enCellDir.North:
			    {
					m_Position.z += offset_f;
			    } break;
			case enCellDir.South:
				{
					m_Position.z -= offset_f;
				} break;
			case enCellDir.East:
				{
					m_Position.x += offset_f;
				} break;
			case enCellDir.West:
				{
					m_Position.x -= offset_f;
				}break;
			}
		}
		else
		{
			if ( IsRotating )
			{
				// Instead of sliding, the object sweeps from -90 to 90 degrees and passes 0 at
				// time 0.5. Mathf.Lerp clamps time to 0..1. Update applies the result and skips it
				// only when it is exactly 0.
				Rotation = Mathf.Lerp(-90, 90, time);
			}
			else
			{
				// On a crossroad the axes are swapped: North and South cells move along x, and
				// East and West cells move along z.
				switch ( CurrentCell.CellDirection )
				{
				case enCellDir.North:
			    {
					m_Position.x += offset_f;
			    } break;
				case enCellDir.South:
					{
						m_Position.x -= offset_f;
					} break;
				case enCellDir.East:
					{
						m_Position.z += offset_f;
					} break;
				case enCellDir.West:
					{
						m_Position.z -= offset_f;
					}break;
				}
			}
		}
		
		// Set the transform
		m_Transform.position = m_Position + PositionOffset;
	}
}
