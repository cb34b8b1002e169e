/*
 * Plain record of one level's name, state, three star values and unlock price, stored as values in
 * levelInfoDict.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LevelInfo
{
    public string name { get; set; }
    public int state { get; set; }
    public int star1 { get; set; }
    public int star2 { get; set; }
    public int star3 { get; set; }
    public int price { get; set; }
}
