namespace DalveDor.BackEnd.DataRepository.MongoDb.Repositories
{
    public interface IRepositoryEmails
    {
    }
}
