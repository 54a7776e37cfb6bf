/*
 * Picks a random kind of environment object to place at a track position. A lazily created single
 * instance builds a fixed table of position bands once, in its constructor. GetGoType truncates a
 * float position to int, and GetEvnGoType asks the first band that contains it for a roll, or
 * returns Empty when none does. Each band turns its per-kind counts into back-to-back inclusive
 * ranges on a roll from 1 to 9999, and any roll past the last range also yields Empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Game.Parkour.Env
{
    class EnvGoConfMgr{
        private static EnvGoConfMgr mInstance = null;
        private List<EnvGoConf> listEnvGoConf = new List<EnvGoConf>();
        private Platform platform;

        private EnvGoConfMgr(){
            this.DoInit();
        }

        /// <summary>
        /// Created on the first call and reused after that, so every caller shares the same band
        /// table.
        /// </summary>
        public static EnvGoConfMgr GetInstance()
        {
            if(mInstance == null)
            {
                mInstance = new EnvGoConfMgr();
            }
            return mInstance;
        }
        /// <summary>
        /// The cast truncates toward zero, so 1500.9 becomes 1500 and falls in the first band,
        /// while 1501.2 falls in the second.
        /// </summary>
        public int GetGoType(float mPos){
            return GetEvnGoType((int)mPos);
        }

        public int GetEvnGoType(int pos){
            if (listEnvGoConf == null)
            {
                return EnumEnvGOType.Empty;
            }
            // Bands are scanned in insertion order and the first match wins. DoInit's bands cover
            // 0 to 999999999 without gaps, so only negative or larger positions fall through to
            // Empty.
            foreach (EnvGoConf envGoConf in listEnvGoConf)
            {
                if (envGoConf == null) { continue; }
                if (envGoConf.InHere(pos))
                {
                    return envGoConf.GetEvnType();
                }
            }
            return EnumEnvGOType.Empty;
        }

        private void DoInit()
        {
            // The arguments are start and end position, both inclusive, then counts for obstacle,
            // energy, the three ultimate kinds, bomb, ball and surrounding obstacle. Later bands
            // raise the obstacle count and add the rarer kinds, so objects get denser with
            // distance.
            this.Add(new EnvGoConf(0, 1500, 1200, 300, 0,0,0,0,0,0));
            this.Add(new EnvGoConf(1501, 4000, 2000, 800, 0, 0, 0, 50, 50, 50));
            this.Add(new EnvGoConf(4001, 7500, 2400, 800, 50, 50, 50, 50, 50, 50));
            this.Add(new EnvGoConf(7501, 10000, 2600, 800, 100, 100, 100, 200, 200, 200));
            this.Add(new EnvGoConf(10001, 15000, 3000, 800, 100, 100, 100,200, 200, 200));
            this.Add(new EnvGoConf(15001, 20000, 3200, 800, 100, 100, 100,300, 300, 300));
            this.Add(new EnvGoConf(20001, 30000, 3600, 800, 100, 100, 100,300, 300, 300));
            this.Add(new EnvGoConf(30001, 40000, 4000, 800, 100, 100, 100,300, 300, 300));
            this.Add(new EnvGoConf(40001, 60000, 4200, 800, 100, 100, 100,300, 300, 300));
            this.Add(new EnvGoConf(60001, 80000, 4400, 1000, 100, 100, 100,300, 300, 300));
            this.Add(new EnvGoConf(80001, 100000, 4600, 500, 100, 100, 100, 300, 300, 300));
            this.Add(new EnvGoConf(100001, 150000, 5000, 500, 100, 100, 100, 300, 300, 300));
            this.Add(new EnvGoConf(150001, 300000, 5400, 100, 100, 100, 100, 300, 300, 300));
            this.Add(new EnvGoConf(300001, 999999999, 6000, 100, 100, 100, 100, 300, 300, 300));
        }

        private void Add(EnvGoConf c)
        {
            listEnvGoConf.Add(c);
        }
    }

    public class EnvGoConf
    {
        private int startPos;
        private int endPos;

        private int startObst;
        private int endObst;

        private int startEnergy;
        private int endEnergy;

        private int startUltPickup;
        private int endUltPickup;

        private int startUltSpeedUpHit;
        private int endUltSpeedUpHit;

        private int startUltHasSkill;
        private int endUltHasSkill;


        private int startBomb;
        private int endBomb;


        private int startBall;
        private int endBall;
    
        private int startAround;
        private int endAround;

        public EnvGoConf(int _startPos, int _endPos, int _obst, int _energy,int _ultPickup,int _ultSpeedUpHit,int _ultHasSkill,int _bomb,int ball
                         ,int aroundObst)
        {
            this.startPos = _startPos;
            this.endPos = _endPos;

            // Ranges start at 1, and each begins one past the previous end. A count of n spans n+1
            // values because the end is start + n and both ends count, so even a zero count claims
            // one value. For the first band this gives obstacle 1..1201, energy 1202..1502, then
            // single values 1503 to 1508, leaving 1509..9999 as Empty.
            this.startObst = 1;
            this.endObst = startObst + _obst;

            this.startEnergy = endObst + 1;
            this.endEnergy = startEnergy + _energy;

            this.startUltPickup = endEnergy + 1;
            this.endUltPickup = startUltPickup + _ultPickup;

            this.startUltSpeedUpHit = endUltPickup + 1;
            this.endUltSpeedUpHit = startUltSpeedUpHit + _ultSpeedUpHit;

            this.startUltHasSkill = endUltSpeedUpHit + 1;
            this.endUltHasSkill = startUltHasSkill + _ultHasSkill;

            this.startBomb = endUltHasSkill + 1;
            this.endBomb = startBomb + _bomb;

            this.startBall = endBomb + 1;
            this.endBall = startBall + ball;

            this.startAround = endBall + 1;
            this.endAround = startAround + aroundObst;

        }

        public bool InHere(int pos)
        {
            if (this.startPos <= pos && pos <= this.endPos)
            {
                return true;
            }
            return false;
        }

        public int GetEvnType()
        {
            // The integer overload excludes its maximum, so the roll is 1 to 9999. The ranges are
            // tested in ascending order and do not overlap, so at most one matches.
            int random =UnityEngine.Random.Range(1, 10000);
            if (startObst <= random && random <= this.endObst)
            {
                return EnumEnvGOType.Obst;
            }
            
            if (startEnergy <= random && random <= this.endEnergy){
                return EnumEnvGOType.Energy;
            }

            if (startUltPickup <= random && random <= this.endUltPickup){
                return EnumEnvGOType.UltPickup;
            }

            if (startUltSpeedUpHit <= random && random <= this.endUltSpeedUpHit){
                return EnumEnvGOType.UltSpeedUpHit;
            }

            if (startUltHasSkill <= random && random <= this.endUltHasSkill)
            {
                return EnumEnvGOType.UltHasSkill;
            }

            if (startBomb <= random && random <= this.endBomb){
                return EnumEnvGOType.Bomb;
            }

            if (startBall <= random && random <= this.endBall){
                return EnumEnvGOType.Ball;
            }

            if (startAround <= random && random <= this.endAround){
                return EnumEnvGOType.AroundObst;
            }
            return EnumEnvGOType.Empty;
        }
    }
}
