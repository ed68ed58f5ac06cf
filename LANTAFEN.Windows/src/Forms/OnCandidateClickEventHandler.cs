/*
 * Handler signature that receives the selected candidate string on a click.
 */
namespace LANTAFEN.Windows.Forms
{
    public delegate void OnCandidateClickEventHandler(string selectedCandidate);
}
