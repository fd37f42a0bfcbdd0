using UnityEngine;

namespace BridaFen.KGFDebugging
{
	/// <summary>
	/// KGFDebuggingUtility.
	/// </summary>
	public class KGFDebuggingUtility : KGFSingleton<KGFDebuggingUtility>
	{
		public delegate void OnOpenEvent(bool isOpen);
		public event OnOpenEvent OnOpenChanged;

		private const string PREFAB_NAME = "BridaFen/KGFDebugging/KGFDebuggingPrefab";

		/// <summary>
		/// The shake detection threshold sensitivity. Factor squared for better speed.
		/// </summary>
		private float shakeDetectionThreshold = 2f;
		/// <summary>
		/// time since the last change occured.
		/// </summary>
		private float lastChange;
		/// <summary>
		/// The low pass kernel width in seconds. To determine period over with low pass
		/// </summary>
		private const float lowPassKernelWidthInSeconds = 1f;
		/// <summary>
		/// The accelerometer update interval, 1/60 of a second.
		/// </summary>
		private const float accelerometerUpdateInterval = 1.0f / 60.0f;
		/// <summary>
		/// About 0.0167: each Update moves lowPassValue that fraction of the way toward the current
		/// reading, so it follows slow tilt and gravity, not sudden jolts.
		/// </summary>
		private const float lowPassFilterFactor = accelerometerUpdateInterval / lowPassKernelWidthInSeconds;  // tweakable
		/// <summary>
		/// The low pass value.
		/// </summary>
		private Vector3 lowPassValue = Vector3.zero;

		/// <summary>
		/// The debug utility.
		/// </summary>
		private static GameObject debugUtility;

		/// <summary>
		/// The is active.
		/// </summary>
		private bool isActive = false;
		/// <summary>
		/// The past is open.
		/// </summary>
		private bool pastIsOpen = false;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		private void Awake()
		{
			GameObject go = Resources.Load(PREFAB_NAME) as GameObject;

			if (go != null)
			{
				debugUtility = GameObject.Instantiate(go) as GameObject;
				debugUtility.name = PREFAB_NAME;
				debugUtility.transform.parent = transform;
			}

			SetActive(isActive);

			KGFGUIUtility.SetSkinIndex(1);
		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		private void Start()
		{
			// Squared once here so Update can compare against sqrMagnitude without a square root;
			// 2 becomes 4.
			shakeDetectionThreshold *= shakeDetectionThreshold;
			// Seeding with the current reading keeps the first frames from treating the whole
			// resting acceleration as a shake.
			lowPassValue = Input.acceleration;
		}

		/// <summary>
		/// Update this instance.
		/// </summary>
		private void Update()
		{
			Vector3 acceleration = Input.acceleration;
			lowPassValue = Vector3.Lerp(lowPassValue, acceleration, lowPassFilterFactor);

			// A half-second lockout after each toggle keeps one shake from flipping the state on
			// several frames.
			if (Time.time - lastChange > 0.5)
			{
				Vector3 deltaAccel = acceleration - lowPassValue;
				if (deltaAccel.sqrMagnitude >= shakeDetectionThreshold)
				{
					isActive = !isActive;
					SetActive(isActive);
					lastChange = Time.time;
				}
			}

			// OnOpenChanged fires only when the combined open state differs from the previous
			// frame's.
			if (pastIsOpen != IsOpen())
			{
				if (OnOpenChanged != null)
				{
					OnOpenChanged(IsOpen());
				}
			}
			pastIsOpen = IsOpen();
		}

		/// <summary>
		/// Sets the active.
		/// </summary>
		/// <param name="enabled">If set to <c>true</c> enabled.</param>
		public static void SetActive(bool enabled)
		{
			KGFConsole.GetInstance().IsVisible = enabled;
			KGFDebugGUI.GetInstance().IsVisible = enabled;
		}

		/// <summary>
		/// Determines whether this instance is open.
		/// </summary>
		/// <returns><c>true</c> if this instance is open; otherwise, <c>false</c>.</returns>
		public static bool IsOpen()
		{
			return KGFConsole.GetInstance().IsOpen || KGFDebugGUI.GetInstance().IsOpen;
		}
	}
}
