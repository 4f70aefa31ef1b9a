// STAND-IN for the vendor platform service: products of the signed-in user (see README: stubs/Pro.ServicesAPI).
using Pro.ServicesAPI.Model.Common;

namespace Pro.ServicesAPI.ServicesDeploy
{
    public static class LoginInterface
    {
        public static ServicesResult GetProductByType(int aProductType)
        {
            lock (ServicesStore.Lock)
            {
                var aProducts = ServicesStore.Load().Products.FindAll(p => p.ProductType == aProductType);
                return aProducts.Count == 0 ? ServicesStore.NoRecord() : ServicesStore.Success(aProducts);
            }
        }

        public static ServicesResult GetProducts()
        {
            lock (ServicesStore.Lock)
            {
                var aProducts = ServicesStore.Load().Products;
                return aProducts.Count == 0 ? ServicesStore.NoRecord() : ServicesStore.Success(aProducts);
            }
        }
    }
}
