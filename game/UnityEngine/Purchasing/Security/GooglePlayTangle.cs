namespace UnityEngine.Purchasing.Security {
    public class GooglePlayTangle
    {
        public GooglePlayTangle()
        {
        }
        public static byte[] Data() {
            if (!IsPopulated) {
                return null;
            }
            return Obfuscator.DeObfuscate(data, order, key);
        }
        private static byte[] data = System.Convert.FromBase64String("SKXbPbSKNiXiboXGOoleYyyz120SQCwy0toUxUdMpDpKqe2Oig3z+a1FsOT+tUNR1mbqOa1x/se3BnjmHqbKQkZWwSBg7er7h5baBzBPqzDkUx36HsrjNSzNJ2w2UgWu80PowUR+6CDT8E0+kIhs4DB/4/eNfq7ALZ8cPy0QGxQ3m1Wb6hAcHBwYHR4CLsDkS4r0tOnJDlN7gegTIHtISReHEJkYYmoIGOmk28tUoWqTeukXudMrl3hs6dzwZw1gTlwgne+xhrXklCU6y89M7C/exFaE5xjGzjyLwo846MjVamVrgxyoEYowhZ3CjDzuDC4PVMXT4fGSoDAHLtwHkBpm3A6fHBIdLZ8cFx+fHBwdvjBHknnKYJjgyrrxxMINQB8eHB0c");
        /// <summary>
        /// Kept in step with data and key; changing one alone alters what Data returns.
        /// </summary>
        private static int[] order = new int[] { 10,3,11,9,6,8,10,11,12,10,13,12,12,13,14 };
        private static int key = 29;

        public static readonly bool IsPopulated = true;
    }
}
