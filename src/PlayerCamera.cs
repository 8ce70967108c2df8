/*
 * Drives a Cinemachine setup made of a free-look camera, a lock-on virtual camera, and death and
 * inventory cameras, choosing the live one by priority. Cinemachine also reads look input through
 * GetAxisValue. Each LateUpdate does one of two things. In free mode it times player movement to
 * start and stop recentering. In lock mode it handles target death and switching, distance,
 * line-of-sight loss and the aim composer height. LockCamera and StopTarget keep m_isFreeCam, the
 * camera priorities, the player's target and EnemyLockUI in step. Start must run first, because it
 * wires the input action and the death event.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.InputSystem;
using System.Linq;

public class PlayerCamera : MonoBehaviour, AxisState.IInputAxisProvider
{
    private Camera m_camera;
    
    // Input stuff
    private PlayerInput m_playerInputs;
    private InputActionMap m_cameraInput;

    private CinemachineFreeLook m_freeLook;
    [SerializeField] private CinemachineVirtualCamera m_lockCam;
    [SerializeField] private CinemachineVirtualCamera m_deathCam;
    [SerializeField] private CinemachineVirtualCamera m_inventoryCam;
    private CinemachineCollider m_lockCamCollider;
    private Player m_player;

    private float m_movingTime;
    private float m_switchTargetTime;
    private float m_tooFarFromTargetTime;
    private float m_lockObstructedTimer;
    /// <summary>
    /// Only LockCamera and StopTarget change this flag, and both then push the new mode and target
    /// to the player and the lock UI.
    /// </summary>
    private bool m_isFreeCam = true;
    /// <summary>
    /// LockCamera sets this whenever it actually changes mode, so the reset press can tell whether
    /// it has already toggled the lock.
    /// </summary>
    private bool m_switchedCamera;
    /// <summary>
    /// Until DeathBehaviour runs, the death camera is moved to the main camera's position each
    /// frame so that its blend starts from the same spot.
    /// </summary>
    private bool m_startedDeathBehaviour;

    [Header("AutoReset/Recenter")]
    [SerializeField] private float m_timeToReset = 0.3f;
    [SerializeField] private float m_timeToRecenter = 1f;
    [SerializeField] private float m_stopRecenterAngle = 5f;
    [SerializeField] private float m_recenterAngleThreshold = 20f;
    [SerializeField] private float m_movingCooldown = 2f;    


    [Header("Lockon")]
    [SerializeField] private float m_lockOnRadius = 20f;
    [SerializeField] private float m_switchTargetCooldown = 0.2f;
    [SerializeField] private float m_lockObstructedMaxTime = 1f;
    [SerializeField] private float m_tooFarFromTargetMaxTime = 1f;
    [SerializeField] private Transform m_obstructedLookAt;

    [Header("LockAim")]
    [SerializeField] private float m_maxAimReplaceDist = 5f;
    [SerializeField] private float m_minScreenYLock = 0.3f;
    [SerializeField] private float m_maxScreenYLock = 0.5f;
    private float m_currentScreenYLock = 0.3f;
    /// <summary>
    /// Holds the last blocking hit from IsViewObstructed, which UpdateThingBetweenPlayerAndTarget
    /// reads straight after a true result.
    /// </summary>
    private RaycastHit m_obstructionTestHit;
    private CinemachineComposer m_lockAimComposer;

    private void Start() 
    {
        m_camera = Camera.main;
        m_playerInputs = GetComponent<PlayerInput>();
        m_freeLook = GetComponent<CinemachineFreeLook>();
        // The free-look's Follow target must carry Player, and the death and inventory cameras
        // reuse it as their subject.
        m_player = m_freeLook.Follow.GetComponent<Player>();
        m_deathCam.LookAt = m_freeLook.Follow;
        m_inventoryCam.LookAt = m_freeLook.Follow;
        m_inventoryCam.Follow = m_freeLook.Follow;
        m_cameraInput = m_playerInputs.currentActionMap;
        m_cameraInput["Reset Axis"].performed += OnResetAxisPerformed;
        m_lockCamCollider = m_lockCam.GetComponent<CinemachineCollider>();
        CinemachineComponentBase composer = m_lockCam.GetCinemachineComponent(CinemachineCore.Stage.Aim);
        // The field is set only when the lock camera's aim stage is a CinemachineComposer, and
        // UpdateLockAngle writes its ScreenY every locked frame.
        if (composer is CinemachineComposer)
        {
            m_lockAimComposer = composer as CinemachineComposer;
        }
        
        GameEvent.GetInstance().playerDeathEvent += DeathBehaviour;
    }

    /// <summary>
    /// One press toggles the lock. If the camera is locked, LockCamera unlocks it and sets
    /// m_switchedCamera, so no recenter happens. If it is free and an enemy qualifies, it locks,
    /// also with no recenter. If it is free and nothing qualifies, the flag stays false and the
    /// free-look recenters over m_timeToReset.
    /// </summary>
    private void OnResetAxisPerformed(InputAction.CallbackContext ctx)
    {
        if (m_player.IsDead())
            return;
        m_switchedCamera = false;
        LockCamera();
        if (m_isFreeCam && !m_switchedCamera)
        {
            RecenterAxis(m_timeToReset);
        }

        m_switchedCamera = false;
    }

    private void LateUpdate() 
    {
        if (m_player.IsDead() && !m_startedDeathBehaviour)
        {
            m_deathCam.transform.position = m_camera.transform.position;
        }
        if (!m_player.IsDead() && m_isFreeCam)
        {
            UpdateFreeCamInput();
        }
        // The counter stops growing once it reaches the cooldown, so UpdateLockTarget only has to
        // compare it with the cooldown.
        if (m_switchTargetTime < m_switchTargetCooldown) 
        {
            m_switchTargetTime += Time.deltaTime;
        }
        if (m_isFreeCam)
        {
            UpdateMovingTime();
            // While recentering is running, only the stop conditions are checked; otherwise the
            // code checks whether a new auto recenter should start.
            if (m_freeLook.m_RecenterToTargetHeading.m_enabled)
            {
                UpdateStopRecenter();
            }
            else 
            {
                UpdateAutoRecenter();
            }
        } else 
        {
            UpdateLockTarget();
            UpdateTooFarFromTarget();
            UpdateThingBetweenPlayerAndTarget();
            UpdateLockAngle();
        }

        // The Player can raise this flag to drop any lock. It is cleared first so that the request
        // is handled only once.
        if (m_player.m_needCameraReset)
        {
            m_player.m_needCameraReset = false;
            if (!m_isFreeCam)
            {
                StopTarget();
            }
        }
    }

    /// <summary>
    /// Moves the lock camera's aim height up as the enemy gets closer. Surface distance is centre
    /// distance minus the player's collider radius and a fixed 1 for the enemy. With a player
    /// radius of 0.5 at 3.5 units, the distance is 2, which gives 0.3 + 0.2 × (5 − 2) / 5 = 0.42.
    /// Nothing clamps the result, so overlapping colliders push it past m_maxScreenYLock.
    /// </summary>
    private void UpdateLockAngle()
    {
        if (m_player.Target == null || m_player.Target.GetComponentInParent<IEnemy>() is Boss)
        {
            m_lockAimComposer.m_ScreenY = 0.3f;
            return;
        }

        float enemyColliderRadius = 1f;
        float distFromTarget = Vector3.Distance(m_player.transform.position, m_player.Target.position);
        distFromTarget = distFromTarget - m_player.GetColliderRadius() - enemyColliderRadius;
        if (distFromTarget < m_maxAimReplaceDist)
        {
            float diff = m_maxScreenYLock - m_minScreenYLock;
            m_lockAimComposer.m_ScreenY = m_minScreenYLock + (diff * ((m_maxAimReplaceDist - distFromTarget) / m_maxAimReplaceDist));
        } else 
        {
            m_lockAimComposer.m_ScreenY = m_minScreenYLock;
        }
    }

    /// <summary>
    /// Cinemachine asks for axis 0 (X), 1 (Y) or 2 (Z). Look input is passed through only while
    /// this component is enabled and the player is alive; every other case returns 0.
    /// </summary>
    public float GetAxisValue(int axis) 
    {
        if (enabled && !m_player.IsDead())
        {
            switch (axis)
            {
                case 0:
                    return m_cameraInput["Look / Switch Target"].ReadValue<Vector2>().x;
                case 1:
                    return m_cameraInput["Look / Switch Target"].ReadValue<Vector2>().y;
                case 2:
                    return 0;
            }
        }
        return 0;
    }

    private void UpdateFreeCamInput()
    {
        Vector2 input = m_cameraInput["Look / Switch Target"].ReadValue<Vector2>();
        m_freeLook.m_XAxis.m_InputAxisValue = input.x;
        // The vertical input is held at a constant 1 instead of being read from the stick.
        m_freeLook.m_YAxis.m_InputAxisValue = 1;
    }

    /// <summary>
    /// While the player's line of sight is blocked, the lock camera looks at a helper placed at the
    /// blocking point, raised to the target's height. After m_lockObstructedMaxTime of continuous
    /// blockage, LockCamera is called, and since the camera is locked this unlocks it. Target is a
    /// look-at point, and its parent must carry EnemyLockAtCenter for the raycast check.
    /// </summary>
    private void UpdateThingBetweenPlayerAndTarget()
    {
        if (m_lockCam.LookAt == null)
            return;
        if (IsViewObstructed(m_player.Target.parent))
        {
            Vector3 lookAtPos = m_obstructionTestHit.point;
            lookAtPos.y = m_player.Target.position.y;
            m_obstructedLookAt.position = lookAtPos;
            m_lockCam.LookAt = m_obstructedLookAt;
            m_lockObstructedTimer += Time.deltaTime;
            if (m_lockObstructedTimer >= m_lockObstructedMaxTime)
            {
                LockCamera();
                m_lockObstructedTimer = 0;
            }
        } else 
        {
            // The camera returns to the real target only when the camera position also has a clear
            // line to it, so the view does not snap back while the camera itself is still behind
            // cover.
            if (m_lockCam.LookAt != m_player.Target && !IsViewObstructed(m_player.Target.parent, true))
            {
                m_lockCam.LookAt = m_player.Target;
            }
            m_lockObstructedTimer = 0;
        }
    }

    /// <summary>
    /// The distance is measured to the current LookAt, which may be the obstruction helper. Staying
    /// beyond m_lockOnRadius for m_tooFarFromTargetMaxTime seconds drops the lock.
    /// </summary>
    private void UpdateTooFarFromTarget()
    {
        if (m_lockCam.LookAt == null)
            return;
        if (Vector3.Distance(m_player.transform.position, m_lockCam.LookAt.position) > m_lockOnRadius)
        {
            m_tooFarFromTargetTime += Time.deltaTime;
            if (m_tooFarFromTargetTime >= m_tooFarFromTargetMaxTime)
            {
                StopTarget();
                m_tooFarFromTargetTime = 0;
            }
        } else 
        {
            m_tooFarFromTargetTime = 0;
        }
    }

    private bool IsTargetDead(Transform target)
    {
        return (target.GetComponentInParent<IEnemy>().GetLife() <= 0);
    }

    private void UpdateMovingTime()
    {
        if (m_player.IsMoving())
        {
            m_movingTime += Time.deltaTime;
        } else 
        {
            m_movingTime = 0;
        }
    }

    /// <summary>
    /// An auto recenter starts only after the player has kept moving for m_movingCooldown seconds
    /// while the camera heading is more than m_recenterAngleThreshold degrees away from the
    /// player's facing.
    /// </summary>
    private void UpdateAutoRecenter()
    {
        if (Vector3.Angle(m_camera.transform.forward, m_player.transform.forward) > m_recenterAngleThreshold && m_movingTime >= m_movingCooldown)
        {
            RecenterAxis(m_timeToRecenter);
        }
    }

    /// <summary>
    /// Any one of four tests ends recentering: the yaw gap falls under m_stopRecenterAngle, an auto
    /// recenter runs while the player stands still, the player gives look input, or the camera
    /// faces almost opposite the player.
    /// </summary>
    private void UpdateStopRecenter()
    {
        if (Mathf.Abs(m_camera.transform.rotation.eulerAngles.y - m_player.transform.rotation.eulerAngles.y) < m_stopRecenterAngle)
        {
            StopRecenter();
        }
        // A recenter time equal to m_timeToRecenter marks an auto recenter, as opposed to a reset
        // press that used m_timeToReset.
        if (m_freeLook.m_RecenterToTargetHeading.m_RecenteringTime == m_timeToRecenter && !m_player.IsMoving())
        {
            StopRecenter();
        }
        var input = m_cameraInput["Look / Switch Target"].ReadValue<Vector2>();
        if (input != Vector2.zero)
        {
            StopRecenter();
        }
        // A dot product below -0.8 means the two directions are more than about 143 degrees apart.
        if (Vector3.Dot(m_player.transform.forward, m_camera.transform.forward) < -0.8f)
        {
            StopRecenter();
        }
    }

    private void UpdateLockTarget() 
    {
        float input = m_cameraInput["Look / Switch Target"].ReadValue<Vector2>().x;
        // When the target dies, StopTarget frees the camera, and LockCamera then searches again,
        // so the lock moves to the enemy nearest the screen centre if one qualifies.
        if (IsTargetDead(m_player.Target))
        {
            StopTarget();
            LockCamera();
            return;
        }

        // Holding the stick keeps switching targets, once every m_switchTargetCooldown seconds.
        if (input != 0 && m_switchTargetTime >= m_switchTargetCooldown)
        {
            var listOfEnemies = Physics.OverlapSphere(m_player.transform.position, m_lockOnRadius);
            Collider otherTarget = null;
            float dist = 0;
            foreach (var enemy in listOfEnemies) 
            {
                IEnemy e = enemy.GetComponent<IEnemy>();
                if (m_lockCam.LookAt.parent != enemy.transform 
                && e != null 
                && !IsTargetDead(enemy.transform)
                && !IsViewObstructed(enemy.transform))
                {
                    Vector2 screenPos = m_camera.WorldToScreenPoint(enemy.transform.position);
                    Vector3 flattenCamDir = new Vector3(m_camera.transform.forward.x, 0, m_camera.transform.forward.z);
                    // WorldToScreenPoint also projects points behind the camera, so this test on
                    // the flattened forward direction removes them before the on-screen check.
                    bool isInFrontOfCam = Vector3.Dot(enemy.transform.position - m_camera.transform.position, flattenCamDir) > 0;
                    if (isInFrontOfCam && IsOnScreen(screenPos))
                    {
                        Vector2 cameraLookAtPos = m_camera.WorldToScreenPoint(m_lockCam.LookAt.position);
                        float screenOffset = screenPos.x - cameraLookAtPos.x;
                        // The sign of the input picks a side of the current look-at point, and the
                        // candidate on that side nearest it on screen wins.
                        if (input < 0 && screenOffset < 0)
                        {
                            var distToLeft = Vector2.Distance(cameraLookAtPos, screenPos);
                            if (otherTarget == null || distToLeft < dist)
                            {
                                otherTarget = enemy;
                                dist = distToLeft;
                            }
                        }
                        else if (input > 0 && screenOffset > 0)
                        {
                            var distToRight = Vector2.Distance(cameraLookAtPos, screenPos);
                            if (otherTarget == null || distToRight < dist)
                            {
                                otherTarget = enemy;
                                dist = distToRight;
                            }
                        }
                    }
                }
            }
            if (otherTarget != null)
            {
                m_lockCam.LookAt = otherTarget.GetComponent<EnemyLookAtCenter>().GetLookAtCenter();
                m_player.SetTarget(m_lockCam.LookAt);
                EnemyLockUI.m_instance.SetTarget(m_lockCam.LookAt);
                m_switchTargetTime = 0;
            }
        }
    }

    private void StopRecenter()
    {
        m_freeLook.m_RecenterToTargetHeading.m_enabled = false;
        m_freeLook.m_YAxisRecentering.m_enabled = false;
        // Resetting the moving time makes any new auto recenter wait a full m_movingCooldown.
        m_movingTime = 0;
    }

    private void RecenterAxis(float recenterTime)
    {
        m_freeLook.m_YAxisRecentering.m_enabled = true;
        // Both axes get the same time, which UpdateStopRecenter compares against m_timeToRecenter.
        m_freeLook.m_YAxisRecentering.m_RecenteringTime = recenterTime;
        m_freeLook.m_RecenterToTargetHeading.m_enabled = true;
        m_freeLook.m_RecenterToTargetHeading.m_RecenteringTime = recenterTime;
    }

    /// <summary>
    /// Toggles the mode. A locked camera goes back to free-look. A free camera locks onto the
    /// qualifying enemy nearest the screen centre. If no enemy qualifies, the camera stays free and
    /// m_switchedCamera is left unchanged. The higher priority decides which Cinemachine camera is
    /// live.
    /// </summary>
    private void LockCamera()
    {
        if (!m_isFreeCam)
        {
            m_lockCam.LookAt = null;
            m_lockCam.Priority = 0;
            m_freeLook.Priority = 1;
            m_isFreeCam = true;
            m_switchedCamera = true;

        } else 
        {
            var listOfEnemies = Physics.OverlapSphere(m_player.transform.position, m_lockOnRadius);
            Collider closestTarget = null;
            float dist = 0;
            
            foreach (var enemy in listOfEnemies) 
            {
                if (enemy.GetComponent<IEnemy>() != null
                && !IsTargetDead(enemy.transform)
                && !IsViewObstructed(enemy.transform))
                {
                    Vector3 flattenCamDir = new Vector3(m_camera.transform.forward.x, 0, m_camera.transform.forward.z);
                    Vector3 screenPos = m_camera.WorldToScreenPoint(enemy.transform.position);
                    bool isInFrontOfCam = Vector3.Dot(enemy.transform.position - m_camera.transform.position, flattenCamDir) > 0;
                    if (isInFrontOfCam && IsOnScreen(screenPos))
                    {
                        var distFromCenter = DistanceFromScreenCenter(m_camera.WorldToScreenPoint(enemy.transform.position));
                        if (closestTarget == null)
                        {
                            closestTarget = enemy;
                            dist = distFromCenter;
                        } else if (distFromCenter < dist)
                        {
                            dist = distFromCenter;
                            closestTarget = enemy;
                        }
                    }
                }
            }
            if (closestTarget != null)
            {
                m_lockCam.LookAt = closestTarget.GetComponent<EnemyLookAtCenter>().GetLookAtCenter();
                m_lockCam.Priority = 1;
                m_freeLook.Priority = 0;
                m_isFreeCam = false;
                m_switchedCamera = true;
            }
        }

        // These calls always run, so the player and the lock UI receive null whenever the camera
        // ends up free.
        m_player.SetTarget(m_lockCam.LookAt);
        EnemyLockUI.m_instance.SetTarget(m_lockCam.LookAt);
        m_player.SetIsUsingFreecam(m_isFreeCam);
    }

    /// <summary>
    /// Drops the lock unconditionally, doing the same work as LockCamera's unlock branch.
    /// </summary>
    private void StopTarget()
    {
        m_lockCam.LookAt = null;
        m_lockCam.Priority = 0;
        m_freeLook.Priority = 1;
        m_isFreeCam = true;
        m_switchedCamera = true;
        m_player.SetTarget(m_lockCam.LookAt);
        EnemyLockUI.m_instance.SetTarget(m_lockCam.LookAt);
        m_player.SetIsUsingFreecam(m_isFreeCam);
    }

    /// <summary>
    /// On a 1920×1080 screen the centre is (960, 540).
    /// </summary>
    private float DistanceFromScreenCenter(Vector2 pos)
    {
        return Vector2.Distance(pos, new Vector2(Screen.width / 2f, Screen.height / 2f));
    }

    /// <summary>
    /// Places the death camera at the current camera position so that the switch starts from the
    /// same view.
    /// </summary>
    public void DeathBehaviour()
    {
        if (!m_isFreeCam)
        {
            LockCamera();
        }
        StopRecenter();
        m_deathCam.transform.position = m_camera.transform.position;
        m_freeLook.Priority = 0;
        m_lockCam.Priority = 0;
        m_deathCam.Priority = 1;
        m_startedDeathBehaviour = true;
        // Disabling the component stops LateUpdate, and it also makes GetAxisValue return 0.
        enabled = false;
    }

    private void OnDestroy() 
    {
        GameEvent.GetInstance().playerDeathEvent -= DeathBehaviour;    
    }

    /// <summary>
    /// The screen edges count as on screen.
    /// </summary>
    private bool IsOnScreen(Vector2 _screenPos)
    {
        if (_screenPos.x < 0 || _screenPos.y < 0)
        {
            return false;
        }
        if (_screenPos.x > Screen.width || _screenPos.y > Screen.height)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Any lock is dropped before the inventory camera takes over. ExitInventoryCam always returns
    /// to free-look.
    /// </summary>
    public void EnterInventoryCam()
    {
        if (!m_isFreeCam)
        {
            LockCamera();
        }
        m_freeLook.Priority = 0;
        m_lockCam.Priority = 0;
        m_deathCam.Priority = 0;
        m_inventoryCam.Priority = 1;
    }

    public void ExitInventoryCam()
    {
        m_freeLook.Priority = 1;
        m_lockCam.Priority = 0;
        m_deathCam.Priority = 0;
        m_inventoryCam.Priority = 0;
    }

    /// <summary>
    /// The ray starts at the player's collider centre, or at the camera when the caller asks for
    /// that. The target counts as visible only when the ray reaches its own collider before any
    /// blocking hit. It also counts as blocked when nothing on the ray matches.
    /// </summary>
    private bool IsViewObstructed(Transform _target, bool _compareToCamera = false)
    {
        Vector3 start;
        if (!_compareToCamera)
        {
            start = m_player.transform.position + m_player.GetCenterOfCollider();
        } else 
        {
            start = m_camera.transform.position;
        }
        Vector3 dir = _target.GetComponent<EnemyLookAtCenter>().GetLookAtCenter().position - start;
        // Hits are sorted by distance from the ray start. The first solid hit that is not on
        // layer 6 counts as blocking; triggers and layer-6 colliders are passed over.
        foreach (var hit in Physics.RaycastAll(start, dir).OrderBy(hit => hit.distance))
        {
            if (!hit.collider.isTrigger && hit.collider.gameObject.layer != 6)
            {
                m_obstructionTestHit = hit;
                return true;
            }
            // This test comes after the blocking test, so the target's collider has to be a
            // trigger or sit on layer 6 for the target to be reached.
            if (hit.collider.transform == _target)
                return false;
        }
        return true;
    }

    /// <summary>
    /// This has no effect while the camera is in free-look mode.
    /// </summary>
    public void ChangeLookAt(Transform _newTarget)
    {
        if (!m_isFreeCam)
        {
            m_lockCam.LookAt = _newTarget;
            m_player.SetTarget(_newTarget);
            EnemyLockUI.m_instance.SetTarget(m_lockCam.LookAt);
        }
    }

    public void SetFreeCamBehindPlayer()
    {
        // A Y value of 0.5 puts the free-look at the middle of its vertical range, and X takes the
        // player's yaw.
        m_freeLook.m_YAxis.Value = 0.5f;
        m_freeLook.m_XAxis.Value = m_player.transform.rotation.eulerAngles.y;
    }
}
