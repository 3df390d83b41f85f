namespace ChurchManager.Library
{
    using System;
    using System.Reflection;
    using System.Runtime.Serialization;

    //« Practical/SerializationBinder_Error_Recover
    // -( Bin 파일을 로딩할 때, 버전 호환
    sealed class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
    {
        /// <summary>
        /// Ignores the stored assembly name and version, so data saved by another build still loads
        /// as long as the type's full name is unchanged.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type typeToDeserialize = null;

            // Every type is resolved against the executing assembly, whatever version it was saved with.
            string exeAssembly = Assembly.GetExecutingAssembly().FullName;

            // The following line of code returns the type.
            typeToDeserialize = Type.GetType(String.Format("{0}, {1}", typeName, exeAssembly));

            return typeToDeserialize;
        }
    }
}
