using UnityEngine;

namespace AssemblyCSharp
{
    /// <summary>
    /// One piece of a PaperLine, turned from startQuaternion toward endQuaternion as it unfolds.
    /// </summary>
    public class PaperPiece : MonoBehaviour
    {
        #region Members
        public Quaternion startQuaternion = Quaternion.identity;
        public Quaternion endQuaternion = Quaternion.identity;
        #endregion Members
    }
}
