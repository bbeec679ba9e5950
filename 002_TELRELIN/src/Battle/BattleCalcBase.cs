/*
 * Holds shared battle constants (show timings, field bounds, wait limits) and stateless geometry
 * helpers for projectile flight, knockback and hit tests. A caller first gets a direction with
 * CalcArrowVector or CalcRepelVector, written into ref floats, then passes it with a speed and
 * elapsed time to ActArrowMove or ActRepelMove to advance a position. Knockback results and
 * CorrectionPos clamp positions to the 0..1180 by 0..500 field. Hit checks test either an oval
 * area with CheckOvalRange or a horizontal strip with CheckLineRange.
 */
using System;
using TELRELIN.Network.Protocols.GameClient.GameServer;

namespace TELRELIN.Battle
{
    public class BattleCalcBase
    {
        /// <summary>
        /// Aliases share numeric values with their targets, so a switch cannot list an alias and
        /// its target as separate cases.
        /// </summary>
        public enum BattleState : Byte
        {
            WAIT_FOR_START = 0,
            RUN = 1,
            RIGHT_WIN = 2,
            LEFT_WIN = 3,
            DISCONNECTION = 4,
            NO_RIVAL = 5,
            // Names that BattleWnd uses for the client's battle state; a battle frozen by a lost
            // server is DISCONNECTION.
            State_Start = WAIT_FOR_START, State_Loop = RUN, State_Win = LEFT_WIN, State_Lose = RIGHT_WIN,
            State_Wait = DISCONNECTION,
        };

        public const float BATTLE_START_SHOW = 3.0f;        // 戰鬥開始的演戲時間
        public const float BATTLE_CHANGE_WAVE_SHOW = 1.0f;  // 切越場景的演戲時間
        public const float BATTLE_DEATH_SHOW = 1.5f;        // 我方死亡後的最後演戲時間

        /// <summary>
        /// Bounds that ActRepelMove and CorrectionPos clamp positions to; the lower bound on both
        /// axes is 0.
        /// </summary>
        public const float BATTLE_MOVE_MAX_X = 1180.0f;
        public const float BATTLE_MOVE_MAX_Y = 500.0f;

		public const float BATTLE_MOVE_MAX_X_C = 1280.0f;
		public const float BATTLE_MOVE_MAX_Y_C = 720.0f;

        public const float BATTLE_CUTIN_TIME = 1.0f;

        // 等待時間設定
        public const long BATTLE_WAIT_JOIN_TIME_S = 600000000;
        public const float BATTLE_ENCOUNTER_TIME_S = 180.0f;
        public const float BATTLE_WORLDBOSS_TIME_S = 90.0f;
        public const float BATTLE_ACTIVITYWORLDBOSS_TIME_S = 120.0f;//幻魔界時間
        public const int BATTLE_REVIVE_HERO_PRICE = 5;//回复hero钻石价格
        public const float BATTLE_REVIVE_INVINCIBLE_TIME = 5.0f;          //隊友復活後自身剩餘無敵時間
        public const float BATTLE_PVP_TIME_S = 90.0f;
        /// <summary>
        /// Vertical radius factor for oval checks; for ovalSize 100 the vertical radius is
        /// Convert.ToInt32(57.6) = 58.
        /// </summary>
        public const float BATTLE_OVAL_SCALE = 0.576f;

        //計算封包用的函式
        //目前只有投擲物，之後每個物件移動型態不同再來評估要開到哪個檔案
        public static void CalcArrowVector(fVector2 source, fVector2 target, ref float fMoveX, ref float fMoveY)
        {
            // On equal points fMoveX and fMoveY keep whatever values the caller passed in.
            if (source == target)
            {
                return; 
            }

            // The direction is left unnormalised, for example source (100,200) and target
            // (400,600) give (300,400); the Act methods rescale it.
            fMoveX = target.fX - source.fX;
            fMoveY = target.fY - source.fY;
        }

        //射到後自動飛行到的地方
        public static fVector2 ActArrowMove(fVector2 source, Int32 iFlySpeed, float fMoveX, float fMoveY, float difTime)
        {
            // Step length is speed times elapsed time, spread along the unit direction; speed 500,
            // difTime 0.1 and direction (300,400) of length 500 move the point by (30,40).
            float distanceFactor = iFlySpeed * difTime;
            Double baseDistance = Math.Sqrt(Math.Pow(fMoveX, 2) + Math.Pow(fMoveY, 2));
            float setDistance = distanceFactor / (float)baseDistance;
            fVector2 vMove = new fVector2(source.fX + (fMoveX * setDistance), source.fY + (fMoveY * setDistance));
            return vMove;
        }

        //击退敌人一侧，由击退端计算击退方向
        public static void CalcRepelVector(fVector2 source, fVector2 target, bool bDirectLeft, ref float fMoveX, ref float fMoveY)
        {
            // Only fMoveX is set here, so fMoveY keeps the caller's value.
            if (source == target) //发出击退技能的位置等于被击退的位置就向攻击方向移动
            {
                fMoveX = bDirectLeft ? 1 : -1;
            }
            else
            {
                fMoveX = target.fX - source.fX;
                fMoveY = target.fY - source.fY;
            }
        }
        
        //計算被擊中後的新位置
        public static fVector2 ActRepelMove(fVector2 source, Int32 iMoveSeed, float fMoveX, float fMoveY, float difTime)
        {
            // Same step as ActArrowMove, but the result is clamped to the field; from (1170,250)
            // with direction (1,0), speed 200 and difTime 0.1 the raw x of 1190 becomes 1180.
            float distanceFactor = iMoveSeed * difTime;
            Double baseDistance = Math.Sqrt(Math.Pow(fMoveX, 2) + Math.Pow(fMoveY, 2));
            float setDistance = distanceFactor / (float)baseDistance;

            float newMoveX = source.fX + (fMoveX * setDistance);
            float newMoveY = source.fY + (fMoveY * setDistance);

            if (newMoveX < 0) { newMoveX = 0; }
            if (newMoveY < 0) { newMoveY = 0; }
            if (newMoveX > BATTLE_MOVE_MAX_X) { newMoveX = BATTLE_MOVE_MAX_X; }
            if (newMoveY > BATTLE_MOVE_MAX_Y) { newMoveY = BATTLE_MOVE_MAX_Y; }

            fVector2 vMove = new fVector2(newMoveX, newMoveY);
            return vMove;
        }

        public static fVector2 CorrectionPos(fVector2 vPos)
        {
            // Each axis is clamped on its own, so (-5,600) becomes (0,500) and in-range values
            // pass through.
            fVector2 vMove = new fVector2(0.0f, 0.0f);
            if (vPos.fX < 0) { vMove.fX = 0; }
            else if (vPos.fX > BattleCalcBase.BATTLE_MOVE_MAX_X) { vMove.fX = BattleCalcBase.BATTLE_MOVE_MAX_X; }
            else { vMove.fX = vPos.fX; }

            if (vPos.fY < 0) { vMove.fY = 0; }
            else if (vPos.fY > BattleCalcBase.BATTLE_MOVE_MAX_Y) { vMove.fY = BattleCalcBase.BATTLE_MOVE_MAX_Y; }
            else { vMove.fY = vPos.fY; }

            return vMove.Clone();
        }

        public static Boolean CheckOvalRange(float tarX, float tarY, Int32 tarSize, float ovalX, float ovalY, Int32 ovalSize)
        {
            // Coordinates are truncated to int, and the ellipse's horizontal radius is ovalSize
            // with the vertical radius scaled by BATTLE_OVAL_SCALE.
            if (IsPixelInEllipse((int)tarX, (int)tarY, (int)ovalX, (int)ovalY, ovalSize, Convert.ToInt32((ovalSize * BATTLE_OVAL_SCALE))))
                return true;

            // With no body size only the target's centre point counts.
            if (tarSize == 0) return false;

            fVector2 startV = new fVector2(tarX, tarY);

            fVector2 endV = new fVector2(ovalX, ovalY);
            double distance = fVector2.Distance(startV, endV);
            // When the centre lies within tarSize of the target, the target's body covers the
            // oval centre, so this returns true.
            if (distance <= tarSize)
                return true;

            // Distance exceeds tarSize here, so the fraction is below 1; the point on the line
            // from the target toward the oval centre is then tested against the same ellipse.
            fVector2 nearestV = fVector2.Lerp(startV, endV, Convert.ToSingle(tarSize / distance));
            return IsPixelInEllipse((int)nearestV.fX, (int)nearestV.fY, (int)ovalX, (int)ovalY, ovalSize, Convert.ToInt32((ovalSize * BATTLE_OVAL_SCALE)));
        }

        private static Boolean IsPixelInEllipse(int ri_X, int ri_Y, int ri_CentreX, int ri_CentreY, int ri_HRadius, int ri_VRadius)
        {
            // Ellipse Formula ( x^2 / a^2 + y^2 / b^2 = 1 )
            // Change the formula to avoid decimals
            // Two sides are multiplied by ( a^2 * b^2 )
            // ( b^2 * x^2 + a^2 * y^2 = a^2 * b^2 )

            int li_XComponent = ri_X - ri_CentreX;// (x)
            // With a=100 and b=58, point offset (50,40) gives 3364*2500 + 10000*1600 = 24,410,000
            // against 33,640,000, so it is inside.
            int li_YComponent = ri_Y - ri_CentreY;// (y)
            long li_HRadiusSquare = Convert.ToInt32(Math.Pow(ri_HRadius, 2));// (a^2)
            long li_VRadiusSquare = Convert.ToInt32(Math.Pow(ri_VRadius, 2));// (b^2)

            // b^2 * x^2 + a^2 * y^2
            long li_LeftSide = li_VRadiusSquare * Convert.ToInt32(Math.Pow(li_XComponent, 2)) + li_HRadiusSquare * Convert.ToInt32(Math.Pow(li_YComponent, 2));

            // a^2 * b^2
            long li_RightSide = li_HRadiusSquare * li_VRadiusSquare;

            // It's inside the ellipse when the result is less or equal
            return li_LeftSide <= li_RightSide;
        }

        //直線型的攻擊方式使用
        public static Boolean CheckLineRange(Boolean hitDirection, float tarX, float tarY, float hitX, float hitY, Int32 heroSize, Int32 hitAttackRange)
        {
            // Despite the names, source holds the target's position and target holds the hit
            // position.
            fVector2 source = new fVector2(tarX, tarY);
            fVector2 target = new fVector2(hitX, hitY);

            // Only the side matters on the x axis: a true direction needs the hit point at or
            // right of the target, with no limit on x distance.
            if (hitDirection)
            {
                if (target.fX >= source.fX)
                {
                    if (target.fY == source.fY) { return true; }
                    float realHitDistance = Math.Abs(source.fY - target.fY);
                    if (realHitDistance <= hitAttackRange) { return true; }
                    if (realHitDistance < heroSize) { return true; }
                    // The strip reaches heroSize plus hitAttackRange from the target; a gap of 70
                    // with heroSize 40 and range 30 still hits.
                    if (realHitDistance - heroSize <= hitAttackRange) { return true; }
                }
            }
            else
            {
                // Mirror of the branch above for the other direction: the hit point must be at or
                // left of the target.
                if (target.fX <= source.fX)
                {
                    if (target.fY == source.fY) { return true; }
                    float realHitDistance = Math.Abs(source.fY - target.fY);
                    if (realHitDistance <= hitAttackRange) { return true; }
                    if (realHitDistance < heroSize) { return true; }
                    if (realHitDistance - heroSize <= hitAttackRange) { return true; }
                }
            }

            // Reached when the hit point is on the wrong side or the vertical gap exceeds heroSize
            // plus hitAttackRange.
            return false;
        }
    }
}
