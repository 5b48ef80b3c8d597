/*
 * Drives one enemy figure through two phases: walking toward its cell while un-smashed, then being
 * flung away in an arc while shrinking once Smashed is set. OnStart must run before OnUpdate
 * because it places and rotates the figure, resets the smash state and takes a shadow object from
 * the pool. OnUpdate walks the figure only while the player stands on a non-corner ChavBash cell.
 * Once Smashed, it moves, shrinks and then tests the scale, clearing ChavActive and recycling the
 * shadow when the scale reaches 0.1. ChavManager reads ChavActive to return finished figures to
 * its reuse list.
 */
using UnityEngine;

public class Chav : MonoBehaviour
{
    private const float Speed = 1.0f;
    private const float SmashSpeed = 7.0f;
    private const float InitialSmashYSpeed = 2.0f;
    private const float SmashYGravity = 2.0f;
    
    public bool ChavActive = false;
    private float m_SmashTime = 0.0f;
    private Vector3 m_CurrentScale;
    private float m_SmashScale = 1.0f;
    public int index = 0;
    
    /// <summary>
    /// Vertical speed during the smash arc. It restarts at InitialSmashYSpeed (2.0) in OnStart and
    /// drops by SmashYGravity (2.0) per second, so the figure rises for about one second and then
    /// falls.
    /// </summary>
    float SmashYSpeed;
    Vector3 _Position;
    Transform _Transform;
    /// <summary>
    /// The setter writes both the transform and the cached copy, but the getter returns only the
    /// cached copy, so a transform move made any other way is not seen here.
    /// </summary>
    public Vector3 Position
    {
        get
        {
            return _Position;
        }
        set
        {
            _Transform.position = value;
            _Position = value;
        }
    }
    
    public enCellDir Direction;
    public bool Smashed = false;
    public bool AttackAnimationApplied = false;
    /// <summary>
    /// Sideways drift added on every smashed frame without scaling by dt, picked in OnStart between
    /// -0.001 and 0.001.
    /// </summary>
    float RandomSmashDirection = 0.0f;
    
    public GameObject ShadowPrefab;
    GameObject m_ShadowObject;
    Transform m_ShadowTransform;

    SkinnedMeshRenderer m_Renderer;
    MeshRenderer m_RendererMesh;
    
    void Awake()
    {
        _Transform = transform;
        // The SkinnedMeshRenderer is preferred and the MeshRenderer is searched only when none is
        // found, so at most one of the two renderer fields is set; SetObjectActive and
        // SetObjectInactive null-check both fields.
        m_Renderer = GetComponentInChildren<SkinnedMeshRenderer>();
        if (m_Renderer == null)
            m_RendererMesh = GetComponentInChildren<MeshRenderer>();
    }
    
    public void OnStart(Vector3 position, enCellDir dir, int index)
    {
        // offset is a random sideways jitter of up to 0.2. offsetToCover spaces figures along the
        // approach axis by index: index 0 gives -3.0, index 2 gives -0.6 and index 4 gives 1.8.
        float offset = Random.Range(-0.2f, 0.2f);
        float offsetToCover = -3.0f + (1.2f * index);
        
        // Each direction sets a facing rotation in steps of 90 degrees. North and South put
        // offsetToCover on z and the jitter on x, while East and West swap the two axes.
        switch (dir)
        {
        case enCellDir.North:
            _Transform.rotation = Quaternion.Euler(0, 0, 0);
            position += new Vector3(offset, 0, offsetToCover);
            break;
        case enCellDir.East:
            _Transform.rotation = Quaternion.Euler(0, 90, 0);
            position += new Vector3(offsetToCover, 0, offset);
            break;
        case enCellDir.South:
            _Transform.rotation = Quaternion.Euler(0, 180, 0);
            position += new Vector3(offset, 0, offsetToCover);
            break;
        case enCellDir.West:
            _Transform.rotation = Quaternion.Euler(0, 270, 0);
            position += new Vector3(offsetToCover, 0, offset);
            break;
        }
        
        // Restores full size, because a reused figure may still hold the shrunken scale from its
        // last smash.
        _Transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        RandomSmashDirection = Random.Range(-0.001f, 0.001f);
        
        Smashed = false;
        AttackAnimationApplied = false;
        Direction = dir;
        Position = position;
        SmashYSpeed = InitialSmashYSpeed;
        
        if(animation.GetClip("run")!=null)
            animation.Play("run");
        
        // The shadow is created far out of view and only follows the figure once
        // SetShadowAtChavPosition runs. Each OnStart takes a new shadow from the pool, and
        // SetShadowOffscreen returns it.
        m_ShadowObject = PoolingManager.Create(ShadowPrefab, new Vector3(-10000, -10000, -10000) , Quaternion.identity);
        m_ShadowTransform = m_ShadowObject.transform;
        
        ChavActive = true;
        m_SmashScale = 1.0f;
        m_SmashTime = 0;
        // UpdateSmashedSize overwrites all three components, so this zero is never applied as a
        // scale.
        m_CurrentScale = Vector3.zero;
    }
    
    public void OnUpdate(ref float dt)
    {
        if (!Smashed)
        {
            // A figure that is not smashed stands still whenever the player is off a ChavBash cell
            // or on a corner.
            if (GameData.PlayerCurrentCell.CellType == enCellType.ChavBash && !GameData.PlayerCurrentCell.IsCorner())
                UpdateWalkingPosition(ref dt);
        }
        else
        {
            UpdateSmashedPosition(ref dt);
            UpdateSmashedSize(ref dt);
            // Deactivation is tested after this frame's shrink, so the frame that reaches scale
            // 0.1 also clears ChavActive.
            SetInactiveAfterSmash();
        }
        
        // After SetInactiveAfterSmash has recycled the shadow, ChavActive is false, so the shadow
        // is no longer moved.
        if (ChavActive)
            SetShadowAtChavPosition();
    }
    
    private void UpdateWalkingPosition(ref float dt)
    {
        switch (Direction)
        {
        // Walking moves at Speed (1 unit per second) with the opposite sign to the smash flight
        // for the same direction. For example, North walks toward -z and flies toward +z.
        case enCellDir.North: Position += new Vector3(0, 0, -Speed * dt); break;
        case enCellDir.East: Position += new Vector3(-Speed * dt, 0, 0); break;
        case enCellDir.South: Position += new Vector3(0, 0, Speed * dt); break;
        case enCellDir.West: Position += new Vector3(Speed * dt, 0, 0); break;
        }
    }
    
    private void UpdateSmashedSize(ref float dt)
    {
        m_SmashTime += dt;
        // Mathf.Lerp clamps its t value, so the scale falls from 1 to 0 over one second of smash
        // time. At 0.9 seconds the scale is about 0.1, which SetInactiveAfterSmash treats as
        // finished.
        m_SmashScale = Mathf.Lerp(1, 0, m_SmashTime);
        
        m_CurrentScale.x = m_SmashScale;
        m_CurrentScale.y = m_SmashScale;
        m_CurrentScale.z = m_SmashScale;
        
        _Transform.localScale = m_CurrentScale;
    }
    
    private void SetInactiveAfterSmash()
    {
        if (m_SmashScale <= 0.1f)
        {
            ChavActive = false;
            SetShadowOffscreen();
        }
    }
    
    private void UpdateSmashedPosition(ref float dt)
    {
        // Gravity is applied before the move, so even the first smashed frame rises slightly
        // slower than 2.0 units per second.
        SmashYSpeed -= (SmashYGravity * dt);
        
        switch (Direction)
        {
        // The figure flies along its direction axis at SmashSpeed plus GameData.PlayerRunSpeed
        // units per second. For example, with a run speed of 5 it covers 12 units per second,
        // while y follows the decaying SmashYSpeed.
        case enCellDir.North: Position += new Vector3(RandomSmashDirection, SmashYSpeed * dt, (SmashSpeed + GameData.PlayerRunSpeed) * dt); break;
        case enCellDir.East: Position += new Vector3((SmashSpeed + GameData.PlayerRunSpeed) * dt, SmashYSpeed * dt, RandomSmashDirection); break;
        case enCellDir.South: Position += new Vector3(RandomSmashDirection, SmashYSpeed * dt, -(SmashSpeed + GameData.PlayerRunSpeed) * dt); break;
        case enCellDir.West: Position += new Vector3(-(SmashSpeed + GameData.PlayerRunSpeed) * dt, SmashYSpeed * dt, RandomSmashDirection); break;
        }
    }

    /// <summary>
    /// Only the renderer is toggled; the GameObject stays active while the figure sits in
    /// ChavManager's reuse list.
    /// </summary>
    public void SetObjectActive()
    {
        if (m_Renderer != null)
            m_Renderer.enabled = true;
        if (m_RendererMesh != null)
            m_RendererMesh.enabled = true;
    }

    public void SetObjectInactive()
    {
        if (m_Renderer != null)
            m_Renderer.enabled = false;
        if (m_RendererMesh != null)
            m_RendererMesh.enabled = false;
    }

    public void SetShadowAtChavPosition()
    {
        if (m_ShadowTransform != null)
        {
            Vector3 shadowPosition = _Transform.position;
            // The shadow is pinned just above y = 0, so it stays on the ground while the figure
            // arcs upward.
            shadowPosition.y = 0.001f;
            m_ShadowTransform.position = shadowPosition;
        }        
    }

    public void SetShadowOffscreen()
    {
        // Called when a smash finishes and from ChavManager.DestroyAll; the shadow fields keep
        // their references after the object is recycled.
        PoolingManager.Recycle(m_ShadowObject);
    }
}
