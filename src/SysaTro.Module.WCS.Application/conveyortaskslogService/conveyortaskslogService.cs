/*
 * Queries, creates, deletes, loads for editing and updates conveyor task history records, and each
 * operation returns an IResultModel. It maps between view models and conveyortaskslogEntity with
 * the injected IMapper and saves through the repository. Edit and Update both look the record up
 * first and return ResultModel.NotExists when it is missing.
 */
using System.Threading.Tasks;
using AutoMapper;
using SysaTro.Lib.Mapper.AutoMapper;
using SysaTro.Module.WCS.Domain.conveyortaskslog;
using SysaTro.Module.WCS.Domain.conveyortaskslog.Models;
using SysaTro.Module.WCS.Application.conveyortaskslogService.ViewModels;

namespace SysaTro.Module.WCS.Application.conveyortaskslogService
{
    /// <summary>
    /// conveyortaskslog服务
    /// </summary>
    public class conveyortaskslogService: IconveyortaskslogService
    {
        private readonly IMapper _mapper;
        private readonly IconveyortaskslogRepository _repository;
        
        public conveyortaskslogService(IMapper mapper,
         IconveyortaskslogRepository repository)
        {
            _mapper = mapper;
            _repository = repository;
        }

        public async Task<IResultModel> Query(conveyortaskslogQueryModel model){
            // Total is read from model.TotalCount only after Rows has been awaited, so it includes
            // any count the repository wrote to the model during Query.
            var result = new QueryResultModel<conveyortaskslogEntity>
            {
                Rows = await _repository.Query(model),
                Total = model.TotalCount
            };
            return ResultModel.Success(result);
        }

        public async Task<IResultModel> Add(conveyortaskslogAddModel model)
        {
            conveyortaskslogEntity entity = _mapper.Map<conveyortaskslogEntity>(model);
            bool result = await _repository.AddAsync(entity);
            return ResultModel.Result(result);
        }

        public async Task<IResultModel> Delete(long id)
        {
            // Returns only the repository's success flag. Unlike Edit and Update, it does not
            // check first that the record exists.
            bool result = await _repository.DeleteAsync(id);
            return ResultModel.Result(result);
        }

        public async Task<IResultModel> Edit(long id)
        {       
            conveyortaskslogEntity entity = await _repository.GetAsync(id);
            if (entity == null) return ResultModel.NotExists;
           
            conveyortaskslogUpdateModel model = _mapper.Map<conveyortaskslogUpdateModel>(entity);

            return ResultModel.Success(model);
        }

        public async Task<IResultModel> Update(conveyortaskslogUpdateModel model)
        {
            conveyortaskslogEntity entity = await _repository.GetAsync(model.Id);
            if (entity == null) return ResultModel.NotExists;

            // Writes onto the loaded entity rather than creating a new one, so members that the
            // update model lacks keep their stored values.
            _mapper.Map(model, entity);
            
            bool result = await _repository.UpdateAsync(entity);

            return ResultModel.Result(result);
        }
    }
}
