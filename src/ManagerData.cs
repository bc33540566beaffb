/*
 * Holds one Data value with a version string and update description.
 */
using UnityEngine;

// 数据管理类
public class ManagerData
{
    public Data info;
    public struct Data
    {
        public string version; //版本
        public string description; //更新描述
    };
}
