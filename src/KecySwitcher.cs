using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
///     Случайно переключает фразы в компоненте Text
/// </summary>
[RequireComponent(typeof(Text))]
public class KecySwitcher : MonoBehaviour
{
    /// <summary>
    ///     Массив слов
    /// </summary>
    public string[] kecy;

    /// <summary>
    ///     Учитывая, что одно ключевое слово будет показывать несколько обычных,
    ///     а поле text - слово,
    ///     то это значит, что "среднее число слов в секунду" должно учитывать то,
    ///     сколько обычных слов находится в ключевом
    /// </summary>
    public float wordsPerSecond;

    /// <summary>
    ///     Встроенный в юнити компонент типа text
    /// </summary>
    private Text textComponent;

    /// <summary>
    /// Start caches the Text component before the loop begins, so the coroutine can write to it
    /// from its first pass.
    /// </summary>
    private void Start()
    {
        textComponent = GetComponent<Text>();

        StartCoroutine(RandomizeLoop());
    }

    /// <summary>
    ///     Бесконечный цикл смены фраз
    /// </summary>
    /// <returns></returns>
    private IEnumerator RandomizeLoop()
    {
        while (true)
        {
            //Текущее слово записывается отдельно и заполняется по 
            //рандому
            var current = kecy[Random.Range(0, kecy.Length)];
            // The shown list is never added to, so this retry loop only ever runs once; with an
            // empty kecy array the indexing throws.
            while (shownKecy.Contains(current))
            {
                current = kecy[Random.Range(0, kecy.Length)];
                yield return null;
            }

            // Display time grows with word count, e.g. a four-word phrase at 2 words per second
            // stays for 2 seconds; a zero rate gives infinity.
            var t = current.Split(' ').Length / wordsPerSecond;

            textComponent.text = current;

            yield return new WaitForSeconds(t);
        }
    }

    //показанные слова
    private List<string> shownKecy = new List<string>();
}
