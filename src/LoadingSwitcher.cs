using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LoadingSwitcher : MonoBehaviour
{
    //Таймаут
    public int timeMin;
    /// <summary>
    /// Random.Range on ints excludes timeMax, so the delay is timeMin up to timeMax minus one
    /// seconds.
    /// </summary>
    public int timeMax;

    public string[] texts;

    private Text textComponent;

    // Start is called before the first frame update
    private void Start()
    {
        //Сначала показываем первый текст
        StartCoroutine(UpdateAfter(0, texts[0]));
        // The Text lookup runs before the coroutine reaches its first yield, since
        // WaitForSeconds(0) still waits until a later frame.
        textComponent = GetComponent<Text>();
    }


    /// <summary>
    /// Each call schedules the next one, so texts are shown one after another, each at most once.
    /// </summary>
    private IEnumerator UpdateAfter(float time, string text)
    {
        //При установке текста в UI его запихиваем в лист
        shownTexts.Add(text);
        //ждём заданный промежуток времени
        yield return new WaitForSeconds(time);
        //и показываем текст
        textComponent.text = text;
        //Выбираем следующий текст случайно
        var nextText = texts[Random.Range(1, texts.Length) % texts.Length];
        // Index 0 is never drawn again because the first text is always shown first, unless it is
        // the only text.
        while (shownTexts.Contains(nextText))
        {
            //При условии что массив показанных текстов равен
            //общему кол-ву предусмотренных вариантов
            if (shownTexts.Count == texts.Length)
            {
                //новых текстов больше нет
                break;
            }

            //иначе выбираем другой
            nextText = texts[Random.Range(1, texts.Length)];
        }

        // Recursion stops once every text has been shown, so the last one stays on screen.
        if (shownTexts.Count != texts.Length)
            StartCoroutine(UpdateAfter(Random.Range(timeMin, timeMax), nextText));
    }

    //Лист с показанными текстами
    private List<string> shownTexts = new List<string>();
}
