using BridaFen.Vellenex.Visualizer;
using BridaFen.Vellenex.Watcher;

namespace BridaFen.Vellenex.Installer {

	// Overlays go next to every watcher: labels, the full screen rect, and the visible rect.

	public class LabelWatcherVisualizerInstaller : BaseVisualizerInstaller<MonoBehaviourWatcher, LabelWatcherVisualizer> {}

	public class FrameWatcherVisualizerInstaller : BaseVisualizerInstaller<MonoBehaviourWatcher, FrameWatcherVisualizer> {}

	public class VisibleFrameWatcherVisualizerInstaller : BaseVisualizerInstaller<MonoBehaviourWatcher, VisibleFrameWatcherVisualizer> {}

}
