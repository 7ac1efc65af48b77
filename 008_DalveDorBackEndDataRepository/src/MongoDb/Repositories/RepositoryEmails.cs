namespace DalveDor.BackEnd.DataRepository.MongoDb.Repositories
{
    public class RepositoryEmails : IRepositoryEmails
    {
    }
}
