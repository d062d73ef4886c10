/*
 * Stores the randomly picked audio clip as the chosen stage's work sound.
 */
namespace game
{
    public class CRandomSound : CRandomT<UnityEngine.AudioClip>
    {
        protected override void setParmetrInStage(UnityEngine.AudioClip param, CStage stage)
        {
            stage.sound = param;
        }
    }
}
