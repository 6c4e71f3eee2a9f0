using UnityEngine;
using UnityEngine.UI;

public class CloudScript : MonoBehaviour
{
    public Sprite[] clouds; // Массив облаков.
    public Image me; // Компонент Image, отвечающий за отображение текущего облака.
    void Start()
    {
        // The upper bound is exclusive, so any cloud can be chosen; an empty array throws.
        me.sprite = clouds[Random.Range(0, clouds.Length)]; // Установка случайного облака в начале игры.
    }
}
