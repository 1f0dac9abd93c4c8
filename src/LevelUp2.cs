/*
 * Activates the effect, restarts its particle systems, then a coroutine deactivates the object
 * after UIManager.LevelUpTime.
 */
using System.Collections;
using UnityEngine;

// Level-up effect: shown with its particles playing for UIManager.LevelUpTime seconds.
public class LevelUp2 : MonoBehaviour
{
    public void ShowLevelUp()
    {
        // Activation must come first: GetComponentsInChildren skips inactive children by default,
        // and StartCoroutine fails on an inactive object.
        gameObject.SetActive(true);
        foreach (ParticleSystem particle in GetComponentsInChildren<ParticleSystem>())
        {
            particle.Play();
        }
        StartCoroutine(Hide());
    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(UIManager.LevelUpTime);
        gameObject.SetActive(false);
    }
}
