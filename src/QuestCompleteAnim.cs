/*
 * Plays a highlight on the quest banner each time a quest is completed, by subscribing to the
 * quest-done event only while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class QuestCompleteAnim : MonoBehaviour
{
    [SerializeField]
    private Image questBackground;
    [SerializeField]
    private Image questText;

    private void OnEnable()
    {
        QuestsManager.OnQuestDone += StartAnim;
    }

    private void OnDisable()
    {
        QuestsManager.OnQuestDone -= StartAnim;
    }

    private void StartAnim()
    {
        // Two yoyo loops run each tween forward for 1.5 s and then back, so the banner fades in
        // and out and the text scales to 1.7 and returns, 3 s in all.
        var myTweenParams = new TweenParams().SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutSine);
        questBackground.DOFade(1, 1.5f).SetAs(myTweenParams);
        questText.DOFade(1, 1.5f).SetAs(myTweenParams);
        questText.GetComponent<RectTransform>().DOScale(new Vector3(1.7f, 1.7f, 1.7f), 1.5f).SetAs(myTweenParams);
    }
}
