-- PostgreSQL schema of the WCS module: one table per entity (columns unquoted, so folded to lower case).

CREATE TABLE IF NOT EXISTS area (
    Id bigserial PRIMARY KEY,
    areaCode text,
    areaName text,
    areaAlias text,
    isOutSource integer,
    areaType integer,
    Enabled integer,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS apimessage (
    Id bigserial PRIMARY KEY,
    areaId integer,
    sourceType text,
    apiUrl text,
    messageGroup text,
    messageCode text,
    messageName text,
    messageNo text,
    messageRequset text,
    messageResponse text,
    resultCode integer,
    resultMessage text,
    inputType integer,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS conveyortasks (
    Id bigserial PRIMARY KEY,
    reqSource text,
    taskId text,
    refTaskId text,
    containerCode text,
    taskState integer,
    taskType integer,
    startPoint text,
    endPoint text,
    define1 text,
    define2 text,
    facilityTaskId text,
    facilityTaskState integer,
    facilityTaskRemark text,
    exceptionFlag text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS conveyortaskslog (
    Id bigserial PRIMARY KEY,
    reqSource text,
    taskId text,
    refTaskId text,
    containerCode text,
    taskState integer,
    taskType integer,
    startPoint text,
    endPoint text,
    define1 text,
    define2 text,
    facilityTaskId text,
    facilityTaskState integer,
    facilityTaskRemark text,
    exceptionFlag text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS equipment (
    Id bigserial PRIMARY KEY,
    areaId integer,
    equipmentNo text,
    equipmentType integer,
    equipmentModel text,
    equipmentDesc text,
    equipmentStatus integer,
    connectStatus integer,
    connectMsg text,
    ip text,
    port text,
    agreementType integer,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS executetasks (
    Id bigserial PRIMARY KEY,
    facilityTaskId text,
    facilityType integer,
    facilityTaskType integer,
    taskId text,
    areaId integer,
    whsChannel text,
    containerCode text,
    currentStation text,
    facilityNo text,
    sourceStation text,
    sourceName text,
    sourceRow text,
    sourceColumn text,
    sourceLayer text,
    sourceDepth text,
    targetStation text,
    targetName text,
    targetRow text,
    targetColumn text,
    targetLayer text,
    targetDepth text,
    otherField text,
    facilityTaskState integer,
    facilityTaskRemark text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS executetaskslog (
    Id bigserial PRIMARY KEY,
    facilityTaskId text,
    facilityType integer,
    facilityTaskType integer,
    taskId text,
    areaId integer,
    whsChannel text,
    containerCode text,
    currentStation text,
    facilityNo text,
    sourceStation text,
    sourceName text,
    sourceRow text,
    sourceColumn text,
    sourceLayer text,
    sourceDepth text,
    targetStation text,
    targetName text,
    targetRow text,
    targetColumn text,
    targetLayer text,
    targetDepth text,
    otherField text,
    facilityTaskState integer,
    facilityTaskRemark text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS methodexecute (
    Id bigserial PRIMARY KEY,
    areaId integer,
    stationNo text,
    method text,
    methodDesc text,
    methodHeart boolean,
    executeTime integer,
    message text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS plcdata (
    Id bigserial PRIMARY KEY,
    stationNo text,
    stationName text,
    equipmentNo text,
    equipmentName text,
    readResult integer,
    readMessage text,
    readData text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS plcdatainsert (
    Id bigserial PRIMARY KEY,
    stationNo text,
    flagName text,
    stationName text,
    stationDesc text,
    stationAddress text,
    stationType integer,
    stationLength text,
    equipmentNo text,
    Status integer,
    value text,
    Result integer,
    Msg text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS requesttasks (
    Id bigserial PRIMARY KEY,
    areaId integer,
    reqSource text,
    taskId text,
    taskType integer,
    refTaskId text,
    station text,
    containerCode text,
    containerType integer,
    qty text,
    package integer,
    weight text,
    height text,
    define1 text,
    define2 text,
    msg text,
    code integer,
    remark text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS requesttaskslog (
    Id bigserial PRIMARY KEY,
    areaId integer,
    reqSource text,
    taskId text,
    taskType integer,
    refTaskId text,
    station text,
    containerCode text,
    containerType integer,
    qty text,
    package integer,
    weight text,
    height text,
    define1 text,
    define2 text,
    msg text,
    code integer,
    remark text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS runlog (
    Id uuid PRIMARY KEY,
    areaId integer,
    stationNo text,
    containerCode text,
    method text,
    success integer,
    message text,
    executeTime integer,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS stackertasks (
    Id bigserial PRIMARY KEY,
    reqSource text,
    taskId text,
    refTaskId text,
    containerCode text,
    containerType integer,
    areaId integer,
    whsChannel text,
    taskState integer,
    taskType integer,
    posCode text,
    targetPos text,
    priorityLevel integer,
    endPoint text,
    define1 text,
    define2 text,
    facilityTaskId text,
    facilityTaskState integer,
    facilityEquipment text,
    facilitytaskRemark text,
    exceptionFlag text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS stackertaskslog (
    Id bigserial PRIMARY KEY,
    reqSource text,
    taskId text,
    refTaskId text,
    containerCode text,
    containerType integer,
    areaId integer,
    whsChannel text,
    taskState integer,
    taskType integer,
    posCode text,
    targetPos text,
    priorityLevel integer,
    endPoint text,
    define1 text,
    define2 text,
    facilityTaskId text,
    facilityTaskState integer,
    facilityEquipment text,
    facilitytaskRemark text,
    exceptionFlag text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS station (
    Id bigserial PRIMARY KEY,
    areaId integer,
    stationNo text,
    stationName text,
    stationType integer,
    stationEquipment text,
    stationKey integer,
    stationInteractive integer,
    locationCode text,
    locationType integer,
    associationStation text,
    whsChannel text,
    stationStatus integer,
    containerType integer,
    groupNo text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS stationdetail (
    Id bigserial PRIMARY KEY,
    stationNo text,
    flagName text,
    stationName text,
    stationDesc text,
    stationAddress text,
    stationType integer,
    stationLength text,
    equipmentNo text,
    InteractionMode integer,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);

CREATE TABLE IF NOT EXISTS stationplctype (
    Id bigserial PRIMARY KEY,
    flagName text,
    stationDesc text,
    CreatedTime timestamp NOT NULL,
    ModifiedTime timestamp,
    Deleted boolean NOT NULL DEFAULT false,
    DeletedTime timestamp
);
-- Counters behind the task number functions.
CREATE TABLE IF NOT EXISTS sequenceno (
    name text PRIMARY KEY,
    value bigint NOT NULL
);

-- Next conveyor task number of that name, zero-padded to the length.
CREATE OR REPLACE FUNCTION getSequenceNoConveyor(seqName text, seqLength integer) RETURNS text AS $$
    INSERT INTO sequenceno (name, value) VALUES (seqName, 1)
    ON CONFLICT (name) DO UPDATE SET value = sequenceno.value + 1
    RETURNING lpad(value::text, greatest(seqLength, length(value::text)), '0');
$$ LANGUAGE sql;

-- Next stacker task number of that name, zero-padded to the length.
CREATE OR REPLACE FUNCTION getSequenceNoSrm(seqName text, seqLength integer) RETURNS text AS $$
    SELECT getSequenceNoConveyor(seqName, seqLength);
$$ LANGUAGE sql;
