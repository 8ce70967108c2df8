// Stand-in for Cinemachine (namespace Cinemachine): camera state, and the brain's placing of the main camera, written from the game's calls.
using System;
using System.Linq;
using UnityEngine;

namespace Cinemachine
{
    [Serializable]
    public struct AxisState
    {
        // Something that feeds an axis its input (axis 0 = X, 1 = Y, 2 = Z).
        public interface IInputAxisProvider
        {
            float GetAxisValue(int axis);
        }

        [Serializable]
        public struct Recentering
        {
            public bool m_enabled;
            public float m_RecenteringTime;
        }

        public float Value;
        public float m_InputAxisValue;
    }

    public static class CinemachineCore
    {
        public enum Stage
        {
            Aim
        }
    }

    // Base of the cameras; the live one is the active camera with the highest Priority.
    public class CinemachineVirtualCameraBase : MonoBehaviour
    {
        // The brain's part, each frame after LateUpdate: the main camera stands 2 m above and 5 m behind (along -z)
        // the live camera's Follow target, facing it. Nothing more of Cinemachine.
        internal static void PlaceMainCamera()
        {
            Camera main = Camera.main;
            CinemachineVirtualCameraBase live = FindObjectsOfType<CinemachineVirtualCameraBase>()
                .Where(c => c.isActiveAndEnabled).OrderByDescending(c => c.Priority).FirstOrDefault();
            if (main == null || live == null || live.Follow == null)
            {
                return;
            }
            main.transform.position = live.Follow.position + new Vector3(0f, 2f, -5f);
            main.transform.LookAt(live.Follow);
        }

        public int m_Priority = 10;
        public Transform m_Follow;
        public Transform m_LookAt;

        public int Priority
        {
            get { return m_Priority; }
            set { m_Priority = value; }
        }

        public Transform Follow
        {
            get { return m_Follow; }
            set { m_Follow = value; }
        }

        public Transform LookAt
        {
            get { return m_LookAt; }
            set { m_LookAt = value; }
        }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        // The pipeline stages are components on the camera's object (or below it).
        public CinemachineComponentBase GetCinemachineComponent(CinemachineCore.Stage stage)
        {
            foreach (CinemachineComponentBase c in GetComponentsInChildren<CinemachineComponentBase>())
            {
                if (c.Stage == stage)
                {
                    return c;
                }
            }
            return null;
        }
    }

    public class CinemachineFreeLook : CinemachineVirtualCameraBase
    {
        public AxisState m_XAxis;
        public AxisState m_YAxis;
        public AxisState.Recentering m_RecenterToTargetHeading;
        public AxisState.Recentering m_YAxisRecentering;
    }

    public abstract class CinemachineComponentBase : MonoBehaviour
    {
        public abstract CinemachineCore.Stage Stage { get; }
    }

    public class CinemachineComposer : CinemachineComponentBase
    {
        public float m_ScreenY = 0.5f;

        public override CinemachineCore.Stage Stage => CinemachineCore.Stage.Aim;
    }

    public class CinemachineCollider : MonoBehaviour
    {
    }

    // Reads no input action here: the game feeds its FreeLook through its own provider (PlayerCamera).
    public class CinemachineInputProvider : MonoBehaviour, AxisState.IInputAxisProvider
    {
        public float GetAxisValue(int axis)
        {
            return 0f;
        }
    }
}
