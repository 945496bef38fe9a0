namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// The constructor does nothing; every member is static, so an instance carries no state.
        /// </summary>
        public AppleTangle()
        {
        }
        public static byte[] Data() {
            // IsPopulated is a readonly true, so null comes back only if that flag's value is
            // changed.
            if (!IsPopulated) {
                return null;
            }
            return Obfuscator.DeObfuscate(data, order, key);
        }
        /// <summary>
        /// Decoded from Base64 once, during type initialization, so a malformed string would throw
        /// the first time the class is touched.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("hebklSekh5Woo6yPI+0jUqikpKT3wMnMxMvGwIXKy4XRzczWhcbA19fExtHMxsCF1tHE0cDIwMvR1ouViYXGwNfRzMPMxsTRwIXVysnMxtz8AqCs2bLl87S70XYSLoae4gZwysnAhezLxouUg5WBo6bwoa62uOTVJbGOdcziMdOsW1HOKIvlA1Li6Nrg27rpzvUz5Cxh0ceutSbkIpYvJA1524eQb4BwfKpzznEHgYa0UgQJ3IXE1tbQyMDWhcTGxsDV0cTLxsAwO9+pAeIu/nGzkpZuYaroa7HMdIXEy8GFxsDX0czDzMbE0czKy4XVfJPaZCLwfAI8HJfnXn1w1DvbBPeBR050EtV6quBEgm9UyN1IQhCyspaT/5XHlK6VrKOm8KGjtqfw9pS21cnAhebA19HMw8zGxNHMysuF5NCYg8KFL5bPUqgnantOBopc9s/+wa2Oo6SgoKKnpLO7zdHR1dafiorSG1HWPkt3wapu3OqRfQebXN1azm2VtKOm8KGvtq/k1dXJwIXsy8aLlMvBhcbKy8HM0czKy9aFysOF0NbAlSehHpUnpgYFpqekp6ekp5Woo6zCKq0RhVJuCYmFytUTmqSVKRLmarogJiC+PJjiklcMPuUriXEUNbd9s5Wxo6bwoaa2qOTV1cnAhffKytGL5QNS4ujarfuVuqOm8LiGob2Vsy68LHtc7slQog6HladNvZtd9ax2oaO2p/D2lLaVtKOm8KGvtq/k1dUnpKWjrI8j7SNSxsGgpJUkV5WPo6o4mFaO7I2/bVtrEByrfPu5c26YhcrDhdHNwIXRzcDLhcTV1cnMxsSjlaqjpvC4tqSkWqGglaakpFqVuIOVgaOm8KGutrjk1dXJwIXmwNfRoKWmJ6SqpZUnpK+nJ6SkpUE0DKzRzMPMxsTRwIXH3IXEy9yF1cTX0YqVJGajrY6jpKCgoqenlSQTvyQW7H3TOpaxwATSMWyIp6akpaQGJ6TVycCF98rK0YXm5JW7sqiVk5WRl48j7SNSqKSkoKCllceUrpWso6bwDgbUN+L28GQKiuQWXV5G1WhDBunflSek05Wro6bwuKqkpFqhoaanpGy811D4q3Da+j5XgKYf8Cro+KhUKtYkxWO+/qyKNxdd4e1VxZ07sFCjpvC4q6GzobGOdcziMdOsW1HOKKijrI8j7SNSqKSkoKClpiekpKX52uQNPVx0b8M5gc60dQYeQb6PZrqQl5SRlZaT/7KolpCVl5Wcl5SRldHNytfM0dyUs5Wxo6bwoaa2qOTVoknYnCYu9oV2nWEUGj/qr85ajlnS0ovE1dXJwIvGysiKxNXVycDGxK37lSektKOm8LiFoSekrZUnpKGVujR+u+L1TqBI+9whiE6TB/Lp8EnMw8zGxNHMysuF5NDRzcrXzNHclJM86YjdEkgpPnlW0j5X03fSlepkx8nAhdbRxMvBxNfBhdHA18jWhcRlxpbSUp+iifNOf6qEq38f1rzqEBK+GDbngbePYqq4E+g5+8Zt7iWyFJX9Sf+hlynNFiq4e8DWWsL7wBkQnwhRqqulN64UhLOL0XCZqH7Hs8GQhrDusPy4FjFSUzk7avUfZP319Q8vcH9BWXWsopIV0NCE");
        private static int[] order = new int[] { 13,38,46,44,52,44,32,25,54,40,18,45,58,53,54,52,56,35,50,40,43,53,53,49,58,31,56,46,34,53,41,53,50,54,39,37,46,50,38,58,58,58,55,58,47,50,53,47,51,53,54,52,54,54,55,57,59,59,59,59,60 };
        private static int key = 165;

        public static readonly bool IsPopulated = true;
    }
}
