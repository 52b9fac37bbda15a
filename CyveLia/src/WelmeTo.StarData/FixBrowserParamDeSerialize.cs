/*
 * Redirects binary deserialization of types recorded under the assembly name
 * BrimerelStarNavigatorData to the CyveLia assembly, while other assembly names resolve as given.
 */
using System;
using System.Runtime.Serialization;

namespace WelmeTo.StarData
{
    /// <summary>
    /// Helper class to deserialize an object of this particular deserialization binder 
    /// </summary>
    public class FixBrowserParamDeSerialize : System.Runtime.Serialization.SerializationBinder
    {
       

        public FixBrowserParamDeSerialize()
        {

        }

   
        public override System.Type BindToType(string assemblyName, string typeName)
        {
            System.Type deserializeType = null;

            string[] AssemSplit = assemblyName.Split(new char[] { ',' });
            // Only a four-part name (simple name, version, culture, public key token) is rebuilt,
            // so "BrimerelStarNavigatorData, Version=…" becomes "CyveLia, Version=…" with its
            // other parts kept.
            if (AssemSplit.Length == 4)
            {
                //Check name
                if (AssemSplit[0] == "BrimerelStarNavigatorData")
                {
                    AssemSplit[0] = "CyveLia";
                }


                assemblyName = String.Format("{0},{1},{2},{3}", AssemSplit[0], AssemSplit[1], AssemSplit[2], AssemSplit[3]);


            }

            //Set Type

            deserializeType = System.Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

            return deserializeType;
        }

        }
}
