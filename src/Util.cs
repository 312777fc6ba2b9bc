/*
 * Stateless static helpers for text, geometry and number formatting. Bearings use only the
 * horizontal XZ plane, in degrees from +Z turning toward +X, 0 up to 360, and the launch helper
 * works from the same horizontal distance. No member keeps state, so calls may come in any order,
 * and intToWords spells compound numbers by calling itself on smaller parts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

    [Serializable]
	public class Util
	{
        /// <summary>
        /// Cuts only text longer than maxChars and then appends three dots, so ("football", 4)
        /// gives "foot..."; a null text throws on the Length read.
        /// </summary>
        public static string Ellipsize(string text, int maxChars) {
            if (text.Length <= maxChars)
                return text;
            else
                return text.Substring(0, maxChars) + "...";
        }

        /// <summary>
        /// Bearing from the first transform to the second. Vector2.Angle gives only 0 to 180 from
        /// +Z, so a target with smaller x is mirrored: from (0,0) to (-1,0) the 90 becomes 270,
        /// while (1,0) stays 90.
        /// </summary>
        public static float getDirection(Transform transform1, Transform transform2) {
            var point1 = new Vector2(transform1.position.x, transform1.position.z);
            var point2 = new Vector2(transform2.position.x, transform2.position.z);
            float direction = Vector2.Angle(Vector2.up, point2-point1);
            if (point1.x > point2.x)
                direction = 360 - direction;
            return direction;
        }
        /// <summary>
        /// Same rule for points already flattened, the Vector2 y standing for world z.
        /// </summary>
        public static float getDirection(Vector2 point1, Vector2 point2) {
            float direction = Vector2.Angle(Vector2.up, point2-point1);
            if (point1.x > point2.x)
                direction = 360 - direction;
            return direction;
        }
        /// <summary>
        /// Bearing of the vector itself from its x and z; (1,0,1) gives 45, and (-1,0,1) is
        /// mirrored to 315.
        /// </summary>
        public static float getDirection(Vector3 vector) {
            float direction = Vector2.Angle(Vector2.up, new Vector2(vector.x, vector.z));
            if (vector.x < 0)
                direction = 360 - direction;
            return direction;
        }

        /// <summary>
        /// Launch velocity at 45 degrees that reaches the target's horizontal distance, ignoring
        /// any height difference. For a target 10 units away under gravity 9.81, speed is
        /// sqrt(98.1) ≈ 9.9, about 7.0 horizontal and 7.0 up.
        /// </summary>
        public static Vector3 BallisticVel (Vector3 launchPoint, Vector3 targetPoint) 
        {
            // https://en.wikipedia.org/wiki/Projectile_motion#Angle_.CE.B8_required_to_hit_coordinate_.28x.2Cy.29
            Vector3 dir = targetPoint - launchPoint; // get Target Direction
            dir.y = 0f; // get Horizontal Direction
            float x = dir.magnitude; // Horizontal Distance.
            // Equal vertical and horizontal parts fix the elevation at 45 degrees, which the speed
            // formula below assumes.
            dir.y = x; // Swap x Distance for y Distance (Assign Straight Up Direction)
            dir.Normalize(); // Normalize all three axes.
            // At 45 degrees the range is R = v²/g, so v = sqrt(R·g). A target at the launch's x
            // and z gives x = 0, Normalize leaves a zero vector, and the result is zero.
            float y = Mathf.Sqrt( x * Physics.gravity.magnitude ); //https://en.wikipedia.org/wiki/Angle_of_reach
            return y * dir;
        }

        /// <summary>
        /// Formats whole seconds as m:ss, or h:mm:ss from one hour on; minutes are zero-padded only
        /// when hours show. 3725 gives hours 1, minutes 2, seconds 5: "1:02:05"; 125 gives "2:05".
        /// </summary>
        public static string secondsToTime(int allSeconds) {
            int hours = (int)Mathf.Floor(allSeconds / 3600);
            int minutes = (int)Mathf.Floor((allSeconds - (hours * 3600)) / 60);
            var minutesString = minutes + "";
            var hoursString = "";
            if (hours > 0) {
                hoursString = hours + ":";
                while (minutesString.Length < 2)
                    minutesString = "0" + minutesString;
            }
            else
                hoursString = "";

            allSeconds = allSeconds - ((hours * 3600) + (minutes * 60));
            var secondsString = allSeconds + "";
            while (secondsString.Length < 2)
                secondsString = "0" + secondsString;
            return hoursString + minutesString + ":" + secondsString;
        }

        /// <summary>
        /// Spells 1 to 999,999,999 in English; 0 returns "zero", and negatives or larger values
        /// print "error" and return null. Each branch spells a leading part and a remainder by
        /// recursion.
        /// </summary>
        public static string intToWords(Int32 number) {
            string num1 = null;
            string num10 = null;
            string numString = null;
            var exp = (int)Mathf.Pow (10, 9);
            if (number == 0 || number == 0)
                return "zero";
            else if (number > 0 && number < Mathf.Abs (exp)) {
                if (number < 20) {
                    switch (number) {
                        case 1:
                            numString = "one";
                            break;
                        case 2:
                            numString = "two";
                            break;
                        case 3:
                            numString = "three";
                            break;
                        case 4:
                            numString = "four";
                            break;
                        case 5:
                            numString = "five";
                            break;
                        case 6:
                            numString = "six";
                            break;
                        case 7:
                            numString = "seven";
                            break;
                        case 8:
                            numString = "eight";
                            break;
                        case 9:
                            numString = "nine";
                            break;
                        case 10:
                            numString = "ten";
                            break;
                        case 11:
                            numString = "eleven";
                            break;
                        case 12:
                            numString = "twelve";
                            break;
                        case 13:
                            numString = "thirteen";
                            break;
                        case 15:
                            numString = "fifteen";
                            break;
                        // Covers 14, 16, 17, 18 and 19 as the units word plus "teen"; 18 takes
                        // "een" because "eight" ends in t.
                        default:
                            Console.WriteLine ("less than 20");
                            numString = intToWords(number % 10);
                            if (number == 18)
                                num10 = "een";
                            else
                                num10 = "teen";
                            numString = numString + num10;
                            break;
                    }
                } else if (number < 100) {
                    switch (number) {
                        case 20:
                            numString = "twenty";
                            break;
                        case 30:
                            numString = "thirty";
                            break;
                        case 40:
                            numString = "forty";
                            break;
                        case 50:
                            numString = "fifty";
                            break;
                        case 60:
                            numString = "sixty";
                            break;
                        case 70:
                            numString = "seventy";
                            break;
                        case 80:
                            numString = "eighty";
                            break;
                        case 90:
                            numString = "ninety";
                            break;
                        // 42 becomes "forty" + "-" + "two".
                        default:
                            num1 = intToWords(number - number % 10);
                            num10 = intToWords(number % 10);
                            numString = num1 + "-" + num10;
                            break;
                    }
                } else if (number < Mathf.Pow (10, 3)) {
                    // Float division and Floor take the hundreds digit: 342 gives 3, and the
                    // remainder 42 adds " and forty-two". For 300, num10 stays null and
                    // concatenates as empty.
                    num1 = intToWords ((int)Mathf.Floor (number / Mathf.Pow (10, 2))) + " hundred";
                    if (number % (Mathf.Pow (10, 2)) != 0)
                        num10 = " and " + intToWords ((int)(number % (Mathf.Pow (10, 2))));
                    numString = num1 + num10;
                } else if (number < Mathf.Pow (10, 6)) {
                    // 1500 gives "one thousand" and "five hundred", joined by a space.
                    num1 = intToWords ((int)Mathf.Floor (number / Mathf.Pow (10, 3))) + " thousand";
                    if (number % (Mathf.Pow (10, 3)) != 0)
                        num10 = intToWords ((int)(number % (Mathf.Pow (10, 3))));
                    numString = num1 + " " + num10;
                } else if (number < exp) {
                    // Whole-number division: a float holds nine digits only roughly.
                    num1 = intToWords (number / (int)Mathf.Pow (10, 6)) + " million";
                    // 1,234,567 gives "one million" plus 234,567 spelled by the thousands branch.
                    if (number % (int)Mathf.Pow (10, 6) != 0)
                        num10 = intToWords (number % (int)Mathf.Pow (10, 6));
                    numString = num1 + " " + num10;
                }
            } else
                Console.WriteLine ("error");
            return numString;
        }
	}
