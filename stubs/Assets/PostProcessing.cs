// Stand-in for the post-processing package (UnityEngine.PostProcessing): the profile and its
// models only hold their settings; nothing is drawn. The package's attributes are in src/.
namespace UnityEngine.PostProcessing
{
    /// <summary>
    /// Draws nothing here; it carries the profile that the scripts read and change.
    /// </summary>
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }

    /// <summary>
    /// An asset: the host puts one in the Resources table (Init loads "PostProfile").
    /// </summary>
    public class PostProcessingProfile : Object
    {
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public BloomModel bloom = new BloomModel();
    }

    [System.Serializable]
    public abstract class PostProcessingModel
    {
        public bool enabled;
    }

    [System.Serializable]
    public class ColorGradingModel : PostProcessingModel
    {
        [System.Serializable]
        public struct BasicSettings
        {
            public float postExposure;
        }

        [System.Serializable]
        public struct Settings
        {
            public BasicSettings basic;
        }

        [SerializeField]
        Settings m_Settings;

        /// <summary>
        /// A struct: the getter hands out a copy, so a change only takes effect once it is set back.
        /// </summary>
        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }

    [System.Serializable]
    public class BloomModel : PostProcessingModel
    {
    }
}
