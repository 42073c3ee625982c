namespace UnityEngine.PostProcessing
{
}
