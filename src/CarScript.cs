using UnityEngine;
using UnityEngine.UI;

public class CarScript : MonoBehaviour
{
    public Sprite[] car; // Массив машинок.
    public Image me; // Компонент Image, отвечающий за отображение текущей машины.
    void Start()
    {
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to
        // car.Length-1 can be picked; an empty array throws here.
        me.sprite = car[Random.Range(0, car.Length)]; // Установка случайной машинки в начале игры.
    }
    /// <summary>
    /// Public so the same random pick can be triggered again after Start.
    /// </summary>
    public void setRandomCar() // Установка случайной машинки.
    { 
        me.sprite = car[Random.Range(0, car.Length)];
    }
}
