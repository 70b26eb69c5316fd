/*
 * Draws a numeric verification code as a small JPEG and writes it straight to the current
 * response; it also makes the random digit string to draw. RndNum builds the code from a
 * cryptographic random generator. CreateImages renders whatever string it is given, sizes the
 * bitmap to that string's length and replaces any content already buffered in the response.
 */
using System;
using System.IO;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using System.Security.Cryptography;

namespace telrevex.HttpHandle
{
    internal class BlogImageCode
    {
        /// <summary>
        /// 生成图片验证码。
        /// </summary>
        /// <param name="checkCode">输出为字符串型。</param>
        public void CreateImages(string checkCode)
        {
            //生成图片验证码模块
            int iWidth = (checkCode.Length) * 13;
            Bitmap bmp = new Bitmap(iWidth, 20);
            Graphics gph = Graphics.FromImage(bmp);
            gph.Clear(System.Drawing.Color.White);

            //生成颜色数组
            System.Drawing.Color[] cArray = { System.Drawing.Color.Black, System.Drawing.Color.Red, System.Drawing.Color.DarkBlue, System.Drawing.Color.Green, System.Drawing.Color.Orange, System.Drawing.Color.Brown, System.Drawing.Color.DarkCyan, System.Drawing.Color.Purple };

            //生成字体数组
            string[] sFont = { "Verdana", "Microsoft Sans Serif", "Comic Sans MS", "Arial", "宋体" };

            //生成随机位置
            Random rnd = new Random();

            //画背景干扰线
            int iColor;
            int x;
            int y;
            // Fifty light-gray 1×1 rectangles at random positions are drawn before the text, so
            // the digits sit on top of the noise.
            for (int a = 0; a < 50; a++)
            {
                x = rnd.Next(bmp.Width);
                y = rnd.Next(bmp.Height);
                using (Pen pen = new Pen(System.Drawing.Color.LightGray, 0))
                    gph.DrawRectangle(pen, x, y, 1, 1);
            }

            //输出文字
            for (int b = 0; b < checkCode.Length; b++)
            {
                iColor = rnd.Next(cArray.Length);
                x = rnd.Next(sFont.Length);
                Font ft = new Font(sFont[x], 10, FontStyle.Bold);
                Brush bs = new SolidBrush(cArray[iColor]);
                int y2 = 4;
                // The second, fourth and other even-numbered characters are drawn at y=2 and the
                // rest at y=4, which gives a slight up-and-down stagger.
                if ((b + 1) % 2 == 0)
                {
                    y2 = 2;
                }
                gph.DrawString(checkCode.Substring(b, 1), ft, bs, 3 + (b * 12), y2);
                ft.Dispose();
                bs.Dispose();
            }
            using (Pen pen = new Pen(System.Drawing.Color.Black, 0))
                gph.DrawRectangle(pen, 0, 0, bmp.Width - 1, bmp.Height - 1);

            //输出图片模块
            MemoryStream ms = new MemoryStream();
            bmp.Save(ms, ImageFormat.Jpeg);
            // ClearContent drops any body already buffered, so the response carries only the JPEG
            // bytes.
            HttpContext.Current.Response.ClearContent();
            HttpContext.Current.Response.ContentType = "image/Jpeg";
            HttpContext.Current.Response.BinaryWrite(ms.ToArray());
            gph.Dispose();
            bmp.Dispose();
        }



        /// <summary>
        /// 生成随机验证码
        /// </summary>
        /// <param name="VcodeNum">验证码长度</param>
        /// <returns></returns>
        public string RndNum(int VcodeNum)
        {
            string Vchar = "0,1,2,3,4,5,6,7,8,9";
            string[] VcArray = Vchar.Split(',');
            String VNum = "";
            int temp = -1;
            RandomNumberGenerator rand = RandomNumberGenerator.Create();
            for (int i = 1; i < VcodeNum + 1; i++)
            {
                int t = NextIndex(rand, VcArray.Length);
                // Two equal digits in a row make the whole code start over by recursion, so no
                // digit matches the one next to it. For length 1 the check never fires.
                if (temp != -1 && temp == t)
                    return RndNum(VcodeNum);

                temp = t;
                VNum += VcArray[t];
            }
            return VNum;
        }

        private static int NextIndex(RandomNumberGenerator rand, int max)
        {
            byte[] buffer = new byte[4];
            rand.GetBytes(buffer);
            // Four random bytes become an unsigned int that is reduced modulo max. With max 10,
            // the result is an index from 0 to 9.
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)max);
        }
    }
}
