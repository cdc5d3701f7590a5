/*
 * Holds no state or logic; the loading context binds it as a singleton.
 */
using UnityEngine;



namespace talteren.loading.model
{
    public class AsyncOperationModel 
    {
        public AsyncOperationModel()
        {
        }
        void Start()
        {
        }

        void Update()
        {
        }
    }
}
