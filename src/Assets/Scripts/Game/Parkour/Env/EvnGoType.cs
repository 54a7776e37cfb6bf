namespace Assets.Scripts.Game.Parkour.Env
{
    /// <summary>
    /// 跑道物体类型，取值与 EnvGoConf.GetEvnType 及 EnumEnvGOType 相同
    /// </summary>
    public static class EvnGoType
    {
        public const int None = 0;
        public const int Energy = 1;
        public const int ObstStatic = -1;
        public const int ObstAround = -2;
        public const int BombCar = -3;
        public const int HasSkillUlt = 11;
        public const int SpeedupHitObstUlt = 12;
        public const int PickUpUlt = 13;
        public const int BombBall = 14;
    }
}
