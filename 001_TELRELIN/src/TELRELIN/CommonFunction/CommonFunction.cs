namespace TELRELIN.CommonFunction
{
    /// <summary>
    /// Named like its namespace so that files with `using TELRELIN.CommonFunction;` reach it as
    /// CommonFunction.X.
    /// </summary>
    public static class CommonFunction
    {
        /// <summary>
        /// The parabola y = a*x*x + b*x + c through (x1,y1) and (x2,y2) that rises hight above the
        /// middle of the line between them. For (0,0), (w,0): a = -4h/w², b = 4h/w, c = 0.
        /// </summary>
        public static void CalcParabola(float x1, float y1, float x2, float y2, float hight, ref float a, ref float b, ref float c)
        {
            float xm = (x1 + x2) / 2f;
            float ym = (y1 + y2) / 2f + hight;
            a = ((y2 - ym) / (x2 - xm) - (ym - y1) / (xm - x1)) / (x2 - x1);
            b = (ym - y1) / (xm - x1) - a * (x1 + xm);
            c = y1 - a * x1 * x1 - b * x1;
        }
    }
}
