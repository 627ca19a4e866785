-- Seed data: the least that lets each job be tried.
-- Login: admin   Password: admin123   (SENHA holds the upper-case hex MD5 that
-- USUARIO.AutenticarUsuario compares: FormsAuthentication.HashPasswordForStoringInConfigFile).

INSERT INTO MUNICIPIO (IDMUNICIPIO, NOME, UF) VALUES (1, 'São Paulo', 'SP');

INSERT INTO EMPRESA (IDEMPRESA, CNPJ, RSOCIAL, APELIDO, SITUACAO, ENDERECO, IDMUNICIPIO, FONE1, FONE2, CEP)
VALUES (1, '11.222.333/0001-81', 'Empresa Exemplo Ltda', 'EXEMPLO', 1, 'Rua Exemplo, 100', 1, '(11) 3000-0000', NULL, '01000-000');

INSERT INTO DEPARTAMENTO (IDDEPARTAMENTO, DESCRICAO, IDEMPRESA, SITUACAO) VALUES (1, 'Administração', 1, 1);

INSERT INTO USUARIO (IDUSUARIO, LOGIN, NOMECOMPLETO, SENHA, SITUACAO, ALTSENHAPRXLOGIN, TIPOACESSO, CPF, EMAIL)
VALUES (1, 'admin', 'Administrador', UPPER(MD5('admin123')), 1, 0, 1, '111.444.777-35', 'admin@localhost');

INSERT INTO USUARIODEPARTAMENTO (IDUSUARIO, IDDEPARTAMENTO, SITUACAO) VALUES (1, 1, 1);

-- CA is this application; CadParametro lists the profiles of module ES.
INSERT INTO MODULO (IDMODULO, SIGLA, DESCRICAO, SITUACAO) VALUES (1, 'CA', 'Controle de Acesso', 1);
INSERT INTO MODULO (IDMODULO, SIGLA, DESCRICAO, SITUACAO) VALUES (2, 'ES', 'Escolar', 1);

INSERT INTO PERFIL (IDPERFIL, DESCRICAO, IDMODULO, SITUACAO) VALUES (1, 'Administrador', 1, 1);
INSERT INTO PERFIL (IDPERFIL, DESCRICAO, IDMODULO, SITUACAO) VALUES (2, 'Supervisor Escolar', 2, 1);
INSERT INTO PERFILEMPRESA (IDPERFILEMPRESA, IDPERFIL, IDEMPRESA) VALUES (1, 1, 1);
INSERT INTO PERFILEMPRESA (IDPERFILEMPRESA, IDPERFIL, IDEMPRESA) VALUES (2, 2, 1);
INSERT INTO USUARIOPERFIL (IDUSUARIO, IDPERFIL) VALUES (1, 1);

-- Access items of CA. Menu: roots (TIPOOBJ 0, no parent) and their pages (EXIBEMENU 1); the
-- pages opened from them are items too (EXIBEMENU 0), as are the restricted operations.
INSERT INTO ITEMACESSO (IDITEMACESSO, DESCRICAO, SEQUENCIA, SITUACAO, IDPERMISSAOPAI, URL, EXIBEMENU, IDMODULO, TIPOOBJ, NOMEOBJ) VALUES
 (1, 'Cadastros', 1, 1, NULL, NULL, 1, 1, 0, NULL),
 (2, 'Empresas', 1, 1, 1, '/ControleAcesso/WebForms/Empresa/ConsEmpresa.aspx', 1, 1, 1, NULL),
 (3, 'Departamentos', 2, 1, 1, '/ControleAcesso/WebForms/Departamento/ConsDepartamento.aspx', 1, 1, 1, NULL),
 (4, 'Módulos', 3, 1, 1, '/ControleAcesso/WebForms/Modulo/ConsModulo.aspx', 1, 1, 1, NULL),
 (5, 'Itens de Acesso', 4, 1, 1, '/ControleAcesso/WebForms/ItemAcesso/ConsItemAcesso.aspx', 1, 1, 1, NULL),
 (6, 'Perfis', 5, 1, 1, '/ControleAcesso/WebForms/Perfil/ConsPerfil.aspx', 1, 1, 1, NULL),
 (7, 'Usuários', 6, 1, 1, '/ControleAcesso/WebForms/Usuario/ConsUsuario.aspx', 1, 1, 1, NULL),
 (8, 'Parâmetros', 7, 1, 1, '/ControleAcesso/WebForms/Parametro/CadParametro.aspx', 1, 1, 1, NULL),
 (9, 'Consultas', 2, 1, NULL, NULL, 1, 1, 0, NULL),
 (10, 'Agendamentos', 1, 1, 9, '/ControleAcesso/WebForms/Agendamento/ConsAgendamento.aspx', 1, 1, 1, NULL),
 (12, 'Cadastro de Empresa', 8, 1, 1, '/ControleAcesso/WebForms/Empresa/CadEmpresa.aspx', 0, 1, 1, NULL),
 (13, 'Cadastro de Departamento', 9, 1, 1, '/ControleAcesso/WebForms/Departamento/CadDepartamento.aspx', 0, 1, 1, NULL),
 (14, 'Cadastro de Perfil', 10, 1, 1, '/ControleAcesso/WebForms/Perfil/CadPerfil.aspx', 0, 1, 1, NULL),
 (15, 'Permissões do Perfil', 11, 1, 1, '/ControleAcesso/WebForms/Perfil/CadPerfilItemAcesso.aspx', 0, 1, 1, NULL),
 (16, 'Cadastro de Usuário', 12, 1, 1, '/ControleAcesso/WebForms/Usuario/CadUsuario.aspx', 0, 1, 1, NULL),
 (17, 'Departamentos do Usuário', 13, 1, 1, '/ControleAcesso/WebForms/Usuario/CadUsuarioDepartamento.aspx', 0, 1, 1, NULL),
 (18, 'Perfis do Usuário', 14, 1, 1, '/ControleAcesso/WebForms/Usuario/CadUsuarioPerfil.aspx', 0, 1, 1, NULL),
 (19, 'Administrar Várias Empresas', 1, 1, NULL, NULL, 0, 1, 3, 'ADM_MULT_EMP'),
 (20, 'Administrar Senhas de Usuários', 2, 1, NULL, '/ControleAcesso/WebForms/Senha/ManutencaoSenha.aspx', 0, 1, 3, 'ADM_USU');

INSERT INTO PERFILITEMACESSO (IDPERFIL, IDITEMACESSO, PERMITEVIS, PERMITEINC, PERMITEALT, PERMITEEXC)
SELECT 1, IDITEMACESSO, 1, 1, 1, 1 FROM ITEMACESSO WHERE IDMODULO = 1;

-- The parameters CadParametro reads and writes (group VTMANAGER).
INSERT INTO PARAMETRO (IDPARAMETRO, IDEMPRESA, SIGLA, GRUPOPARAMETRO, NOMEPARAMETRO, VALORPARAMETRO, ANO) VALUES
 (1, 1, 'CA', 'VTMANAGER', 'DEPARTUSUARIOESCOLAR', '1', 2026),
 (2, 1, 'CA', 'VTMANAGER', 'PERFILUSUARIOESCOLARSUP', '2', 2026),
 (3, 1, 'CA', 'VTMANAGER', 'PERFILUSUARIOESCOLARDIG', '2', 2026),
 (4, 1, 'CA', 'VTMANAGER', 'CADUSUARIOEMAILREMETENTE', 'controleacesso@localhost', 2026),
 (5, 1, 'CA', 'VTMANAGER', 'CADUSUARIOEMAILNOMEREMETENTE', 'Controle de Acesso', 2026),
 (6, 1, 'CA', 'VTMANAGER', 'CADUSUARIOEMAILCOPIA', 'admin@localhost', 2026),
 (7, 1, 'CA', 'VTMANAGER', 'CADUSUARIOEMAILSMTP', '127.0.0.1', 2026),
 (8, 1, 'CA', 'VTMANAGER', 'CADUSUARIOEMAILUSUARIOAUT', 'controleacesso', 2026),
 (9, 1, 'CA', 'VTMANAGER', 'CADUSUARIOEMAILSENHAAUT', 'controleacesso', 2026);

-- Scheduling: one service unit open on weekdays, one booking, one fixed holiday.
INSERT INTO AGDUNIDADEATD (IDUNIDADEATD, DESCRICAO, IDMUNICIPIO, ORDEM, SITUACAO) VALUES (1, 'Unidade Centro', 1, 1, 1);
INSERT INTO AGDAGENDA (IDUNIDADEATD, DIASEM, HORARIO, QTDEATD)
SELECT 1, d, TIMESTAMP '2000-01-01 00:00' + h * INTERVAL '1 hour', 2 FROM generate_series(2, 6) d, generate_series(9, 16) h;
INSERT INTO AGDAGENDAMENTO (IDAGENDAMENTO, IDUNIDADEATD, DATAHORA, NOME, CPF, FONECEL, FONEFIXO, EMAIL, IP, DATACAD, SITUACAO)
VALUES (1, 1, CURRENT_DATE + 1 + TIME '09:00', 'Maria Souza', '529.982.247-25', '(11) 99999-0001', NULL, 'maria@localhost', '127.0.0.1', LOCALTIMESTAMP(0), 1);
-- A second unit with one booking: the consultation of appointments filters by unit.
INSERT INTO AGDUNIDADEATD (IDUNIDADEATD, DESCRICAO, IDMUNICIPIO, ORDEM, SITUACAO) VALUES (2, 'Unidade Norte', 1, 2, 1);
INSERT INTO AGDAGENDAMENTO (IDAGENDAMENTO, IDUNIDADEATD, DATAHORA, NOME, CPF, FONECEL, FONEFIXO, EMAIL, IP, DATACAD, SITUACAO)
VALUES (2, 2, CURRENT_DATE + 1 + TIME '10:00', 'João Lima', '168.995.350-09', '(11) 99999-0002', NULL, 'joao@localhost', '127.0.0.1', LOCALTIMESTAMP(0), 1);
INSERT INTO FERIADO (DATA, DESCRICAO, ESFERA, IDMUNICIPIO, FIXO, SITUACAO) VALUES (DATE '2026-12-25', 'Natal', 2, NULL, 1, 1);

-- 003_Notificador: two pending e-mails and two pending SMS (DATAHORA NULL), one of each already
-- sent; Bruno is a vendor, with Carla as his transfer.
INSERT INTO PESSOA (IDPESSOA, NOME, MAIL, CELULAR) VALUES
 (1, 'Ana Lima', 'ana@localhost', '11990000001'),
 (2, 'Bruno Reis', 'bruno@localhost', '11990000002'),
 (3, 'Carla Dias', 'carla@localhost', '11990000003');
INSERT INTO VENDEDOR (IDPESSOA, IDTIPOPESSOA, DATAINATIVACAO, IDTRANSFERENCIA) VALUES (2, 3, CURRENT_DATE + 30, 3);
INSERT INTO NOTIFICACAO (IDNOTIFICACAO, TIPO) VALUES (1, 1);
INSERT INTO NOTIFICACAOENVIOMAIL (IDNOTIFICACAOENVIOMAIL, IDNOTIFICACAO, IDPESSOA, DATAHORA, MENSAGEM, COMPLEMENTO) VALUES
 (1, 1, 1, NULL, 'Pedido recebido[Pedido 1001 aguardando aprovação]', NULL),
 (2, 1, 2, NULL, 'Cadastro a vencer[O cadastro do vendedor vence em 30 dias]', NULL),
 (3, 1, 3, LOCALTIMESTAMP(0), 'Pedido aprovado[Pedido 1000 aprovado]', NULL);
INSERT INTO NOTIFICACAOENVIOSMS (IDNOTIFICACAOENVIOSMS, IDNOTIFICACAO, IDPESSOA, DATAHORA, MENSAGEM, COMPLEMENTO) VALUES
 (1, 1, 1, NULL, 'Pedido 1001 aguardando aprovação', NULL),
 (2, 1, 2, NULL, 'Cadastro do vendedor vence em 30 dias', NULL),
 (3, 1, 3, LOCALTIMESTAMP(0), 'Pedido 1000 aprovado', NULL);

-- Ids generated from here on start after the seed's.
SELECT setval('seq_empresa', 1), setval('seq_departamento', 1), setval('seq_usuario', 1), setval('seq_modulo', 2),
       setval('seq_perfil', 2), setval('seq_perfilempresa', 2), setval('seq_itemacesso', 20), setval('seq_parametro', 9),
       setval('seq_agdagendamento', 2);

-- Buttons of CA (TIPOOBJ 2) that the consultations enable for the profiles that hold them.
INSERT INTO ITEMACESSO (IDITEMACESSO, DESCRICAO, SEQUENCIA, SITUACAO, IDPERMISSAOPAI, URL, EXIBEMENU, IDMODULO, TIPOOBJ, NOMEOBJ) VALUES
 (nextval('seq_itemacesso'), 'Itens de Acesso do Perfil', 1, 1, NULL, '/ControleAcesso/WebForms/Perfil/ConsPerfil.aspx', 0, 1, 2, 'btnItemAcesso'),
 (nextval('seq_itemacesso'), 'Relacionar Perfis ao Usuário', 2, 1, NULL, '/ControleAcesso/WebForms/Usuario/ConsUsuario.aspx', 0, 1, 2, 'btnPerfil'),
 (nextval('seq_itemacesso'), 'Relacionar Departamentos ao Usuário', 3, 1, NULL, '/ControleAcesso/WebForms/Usuario/ConsUsuario.aspx', 0, 1, 2, 'btnDepartamento'),
 (nextval('seq_itemacesso'), 'Alterar Senha do Usuário', 4, 1, NULL, '/ControleAcesso/WebForms/Usuario/ConsUsuario.aspx', 0, 1, 2, 'btnAltSenha');
INSERT INTO PERFILITEMACESSO (IDPERFIL, IDITEMACESSO, PERMITEVIS, PERMITEINC, PERMITEALT, PERMITEEXC)
SELECT 1, IDITEMACESSO, 1, 1, 1, 1 FROM ITEMACESSO WHERE TIPOOBJ = 2 AND NOMEOBJ IN ('btnItemAcesso', 'btnPerfil', 'btnDepartamento', 'btnAltSenha');
