using UnityEngine;
using UnityEngine.UI;
using BridaFen.Vellenex.Watcher.UUI;
using BridaFen.Vellenex.Watcher.Unity;

namespace BridaFen.Vellenex.Installer {

	// One installer per watched component type: each adds its watcher next to every such
	// component found in the scene.

	public class ButtonWatcherInstaller : BaseWatcherInstaller<Button, ButtonWatcher> {}

	public class InputFieldWatcherInstaller : BaseWatcherInstaller<InputField, InputFieldWatcher> {}

	public class ScrollbarWatcherInstaller : BaseWatcherInstaller<Scrollbar, ScrollbarWatcher> {}

	public class ScrollRectWatcherInstaller : BaseWatcherInstaller<ScrollRect, ScrollRectWatcher> {}

	public class SliderWatcherInstaller : BaseWatcherInstaller<Slider, SliderWatcher> {}

	public class ToggleWatcherInstaller : BaseWatcherInstaller<Toggle, ToggleWatcher> {}

	public class BoxColliderWatcherInstaller : BaseWatcherInstaller<BoxCollider, BoxColliderWatcher> {}

	public class BoxCollider2DWatcherInstaller : BaseWatcherInstaller<BoxCollider2D, BoxCollider2DWatcher> {}

}
