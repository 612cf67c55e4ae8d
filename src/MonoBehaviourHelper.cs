using UnityEngine;

/// <summary>
/// Base of the game's scripts: the player and the scene's managers, each found on first use and
/// kept until it is destroyed (a scene reload finds the new one).
/// </summary>
public class MonoBehaviourHelper : MonoBehaviour
{
    public static Player player;

    private static RoleData m_roleData;
    public static RoleData roleData
    {
        get
        {
            if (m_roleData == null)
            {
                RoleData data = new RoleData();
                data.init();
                m_roleData = data;
            }
            return m_roleData;
        }
    }

    private GameManager m_gameManager;
    public GameManager gameManager { get { return Kept(ref m_gameManager); } }

    private CanvasManager m_canvasManager;
    public CanvasManager canvasManager { get { return Kept(ref m_canvasManager); } }

    private SoundManager m_soundManager;
    public SoundManager soundManager { get { return Kept(ref m_soundManager); } }

    private ColorManager m_colorManager;
    public ColorManager colorManager { get { return Kept(ref m_colorManager); } }

    private ScreenMove m_screenMove;
    public ScreenMove screenMove { get { return Kept(ref m_screenMove); } }

    private EffectInterFace m_effectInterface;
    public EffectInterFace effectInterface { get { return Kept(ref m_effectInterface); } }

    private RestartCanvas m_restartCanvas;
    public RestartCanvas restartCanvas { get { return Kept(ref m_restartCanvas); } }

    private StartCanvas m_startCanvas;
    public StartCanvas startCanvas { get { return Kept(ref m_startCanvas); } }

    private UIRole m_UIRole;
    public UIRole UIRole { get { return Kept(ref m_UIRole); } }

    private SDKInteractive m_SDKInteractive;
    public SDKInteractive SDKInteractive { get { return Kept(ref m_SDKInteractive); } }

    private Timer m_Timer;
    public Timer Timer { get { return Kept(ref m_Timer); } }

    // Found with FindObjectOfType on first use and kept until it is destroyed.
    private static T Kept<T>(ref T kept) where T : Object
    {
        if (kept == null)
        {
            kept = FindObjectOfType<T>();
        }
        return kept;
    }
}
