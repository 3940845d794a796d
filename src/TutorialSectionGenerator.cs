/*
 * Tutorial generator that serves mandatorySections in order before falling back to the active
 * area's pool. It records the tutorial as shown once the last mandatory section leaves the left
 * edge, and schedules the jump prompt when the tutorial_slide_3 section does.
 */
using UnityEngine;

public class TutorialSectionGenerator : SectionGenerator
{
    public GameObject[] mandatorySections;
    int _mandatorySectionIndex;

    public override GameObject GetSection()
    {
        if (_mandatorySectionIndex >= mandatorySections.Length)
        {
            return _activeArea.GetSection();
        }

        return mandatorySections[_mandatorySectionIndex++];
    }

    public override void TouchedLeftSideOfScreen(Section s)
    {
        GameObject gameObjSection = s.gameObject;
        GameObject gameObjLastMandatorySection = mandatorySections[mandatorySections.Length - 1].gameObject;
        // Names are compared by containment because instantiated copies carry the prefab name plus
        // a suffix.
        if (gameObjSection.name.Contains(gameObjLastMandatorySection.name))
        {
            EncryptedPlayerPrefs.SetInt(GameConstants.SHOWED_TUTORIAL, 1);
        }
        else if (gameObjSection.name.Contains("tutorial_slide_3"))
        {
            Invoke("ShowTutorialJump", Logic.GetInstance().timeBetweenTutorials);
        }

        base.TouchedLeftSideOfScreen(s);
    }

    void ShowTutorialJump()
    {
        Logic.GetInstance().ShowTutorialJump();
    }

    public override void CancelInvokes()
    {
        CancelInvoke("ShowTutorialJump");
    }
}
