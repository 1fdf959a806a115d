/*
 * One serializable parked vehicle: id, level, whether it runs, its slot and its price.
 */
using System;

[Serializable]
public class CarInfo {

    public int Id;
    public int Lv;//车辆等级
    public bool isRun;//车辆的状态 true是跑动的  false没跑
    public int parkId;//车辆的位置
    public double price;
}
