// Stands in for EZ GUI's UIManager, IKeyFocusable, IEZDragDrop, EZDragDropParams and the EZGUI.Localization namespace.
public class UIManager
{
	public enum RAY_ACTIVE_STATE { Inactive, Momentary, Constant }

	public static readonly UIManager instance = new UIManager();

	public RAY_ACTIVE_STATE RayActive = RAY_ACTIVE_STATE.Constant;
}

public interface IKeyFocusable { }

public interface IEZDragDrop { }

public class EZDragDropParams { }

namespace EZGUI.Localization { }
