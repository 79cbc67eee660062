/*
 * Compares two arrays element by element, returning false on a length mismatch or at the first
 * unequal pair. Both arrays must be non-null, because Length is read without a check.
 */
using System;

namespace GarbeNo.Common.Util {
   
   internal class ArrayUtil {
      
      internal static bool Equals(byte[] arr1, byte[] arr2) {
         if (arr1.Length != arr2.Length) {
            return false;
         }
         for (int i = 0; i < arr1.Length; i++) {
            if (arr1[i] != arr2[i]) {
               return false;
            }
         }
         return true;
      }

      internal static bool Equals<T>(T[] arr1, T [] arr2) {
         if (arr1.Length != arr2.Length) {
            return false;
         }
         for (int i = 0; i < arr1.Length; i++) {
            T item1 = arr1[i];
            T item2 = arr2[i];
            // Two nulls count as equal, and a null against a value does not. Otherwise the
            // element's own Equals decides.
            if (item1 == null && item2 != null) {
               return false;
            }
            if (item1 != null && item2 == null) {
               return false;                  
            }
            if (item1 != null && item2 != null && !item1.Equals(item2)) {
               return false;
            }
         }
         return true;
      }

   }
}
